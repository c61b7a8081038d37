using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkOrderDetail : ViewPage<ViewModels.WorkOrderDetailVM>, IScanHandler
    {
        private DataTemplate CreateBookInConfirmedTemplate()
        {
            // The factory runs each time the template is instantiated, so each use gets its own
            // label and layout.
            return new DataTemplate(() =>
            {
                var messageLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = FindStyle("LabelGreyMediumFieldStyle"),
                    Margin = new Thickness(5d)
                };
                // The path is resolved against the BindingContext of the view this template
                // produces, so the bound object must expose BookInConfirmedText or the label stays
                // empty.
                messageLabel.SetBinding(Label.TextProperty, "BookInConfirmedText");

                var contentLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(30d)
                };
                contentLayout.Children.Add(messageLabel);

                return new ScrollView
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.White,
                    WidthRequest = 400d,
                    Content = contentLayout
                };
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked before application resources, so a page-level style with
            // the same key overrides the app-wide one.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;

            // A null Style leaves the label with default formatting instead of throwing.
            return null;
        }
    }
}
