using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewComposition;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.XForms.Buttons;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\Operations\\OperationDetail.xaml")]
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
        private View CreateFullyCompleteContent()
        {
            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White
            };

            var stackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10),
                WidthRequest = 150
            };

            var questionLabel = new Label
            {
                Text = "Do you want fully complete operation and stop this activity?",
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("LabelGreyFieldStyle"),
                HeightRequest = 60,
                Margin = new Thickness(5)
            };
            stackLayout.Children.Add(questionLabel);

            var completeButton = new SfButton
            {
                Text = "Fully Complete",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 55,
                VerticalOptions = LayoutOptions.End
            };
            completeButton.Clicked += ConfirmComplete_Clicked;
            // The casts assume each resource holds the matching type; a different type throws
            // InvalidCastException.
            completeButton.FontFamily = (string)FindResource("RobotoFontBold");
            completeButton.BackgroundColor = (Color)FindResource("ObbezoLightGrey");
            // Only the font size is bound dynamically, so it follows later changes to
            // "FontLarge18"; the other resource values are read once here and stay fixed.
            completeButton.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
            completeButton.TextColor = (Color)FindResource("ObbezoGreen");
            completeButton.BorderColor = (Color)FindResource("ObbezoGrey");
            completeButton.BorderWidth = 2;
            completeButton.FontAttributes = FontAttributes.Bold;
            completeButton.CornerRadius = new Thickness(8);
            completeButton.Margin = new Thickness(0, 15, 0, 5);
            completeButton.Padding = new Thickness(0);
            stackLayout.Children.Add(completeButton);

            scrollView.Content = stackLayout;
            return scrollView;
        }

        /// <summary>
        /// Looks up a key on this page first, then falls back to the application resources, so a
        /// page-level entry overrides an app-wide one.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            // The dictionary indexer throws KeyNotFoundException when the key exists at neither
            // level, so a misspelled key fails while the panel is being built.
            return Application.Current.Resources[key];
        }
    }
}
