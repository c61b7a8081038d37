using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Core.Constants;
using Obbezo.Xam.SFDC.Core.Events;
using Obbezo.Xam.SFDC.Models.Enums;
using Obbezo.Xam.SFDC.Resources;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PINPage : ViewPage<PINPageVM>, IScanHandler, INfcHandler
    {
        /// <summary>
        /// Resolves a resource key the way a XAML StaticResource would: the page's own dictionary
        /// first, then the application dictionary. A key missing from both makes the indexer throw
        /// KeyNotFoundException, so every key used below must exist in one of them.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the fire-list panel in code. Bindings use string paths against the inherited
        /// BindingContext, so the view model must expose ShowEmptyListText, FireList and
        /// CloseFireList under exactly these names.
        /// </summary>
        private object LoadFireListTemplate()
        {
            var fireListLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10),
                HeightRequest = 700
            };

            var headingLabel = new Label
            {
                Text = "Fire List",
                Style = (Style)FindStaticResource("LabelPageHeadingStyle"),
                Margin = new Thickness(10),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            fireListLayout.Children.Add(headingLabel);

            var emptyListLabel = new Label
            {
                Text = "No active users clocked in today",
                Style = (Style)FindStaticResource("LabelGreyTitleStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Visibility follows the view model flag, not the item count of the list, so the two
            // must be kept consistent by the view model.
            emptyListLabel.SetBinding(IsVisibleProperty, "ShowEmptyListText");
            fireListLayout.Children.Add(emptyListLabel);

            var worksOrderListView = new SfListView
            {
                StyleId = "worksOrderListView",
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSpacing = new Thickness(10),
                Margin = new Thickness(5, 0, 5, 20),
                IsScrollBarVisible = false,
                ItemTemplate = new DataTemplate(LoadFireListItemTemplate)
            };
            worksOrderListView.SetBinding(SfListView.ItemsSourceProperty, "FireList");
            fireListLayout.Children.Add(worksOrderListView);

            var closeLabel = new Label
            {
                Text = "Close",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindStaticResource("LabelGreyFieldStyle")
            };
            // The cast unboxes directly, so the Font25 resource must be stored as a double; an int
            // or string value throws InvalidCastException.
            closeLabel.FontSize = (double)FindStaticResource("Font25");

            var closeContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            closeContent.Children.Add(closeLabel);

            var closeButton = new SfButton
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 60,
                BackgroundColor = Color.White,
                BorderColor = (Color)FindStaticResource("ObbezoGrey"),
                BorderWidth = 1,
                CornerRadius = new Thickness(8),
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                Content = closeContent
            };
            closeButton.SetBinding(SfButton.CommandProperty, "CloseFireList");
            fireListLayout.Children.Add(closeButton);

            return fireListLayout;
        }
    }
}
