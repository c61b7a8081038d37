using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class OperationDetail
    {
        /// <summary>
        /// CreateEndNCTemplate.
        /// Content of the popup that asks to stop the activity and submit the non-conformances.
        /// </summary>
        /// <returns>DataTemplate.</returns>
        private DataTemplate CreateEndNCTemplate()
        {
            // The factory runs each time the popup builds its content, so every call makes new
            // views and a new Clicked subscription.
            return new DataTemplate(() =>
            {
                // The casts below throw if a key is missing or holds another type, so these keys
                // must exist in the application resources.
                var resources = Application.Current.Resources;

                var scrollView = new ScrollView
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.White,
                };

                var stackLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10),
                    WidthRequest = 150,
                };

                var messageLabel = new Label
                {
                    Text = "Do you want to stop this activity and submit a non-conformance to sage?",
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)resources["LabelGreyFieldStyle"],
                    HeightRequest = 60,
                    Margin = new Thickness(5),
                };
                stackLayout.Children.Add(messageLabel);

                var confirmButton = new SfButton
                {
                    Text = "End/Sumbit NC",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 55,
                    VerticalOptions = LayoutOptions.End,
                    FontFamily = (string)resources["RobotoFontBold"],
                    BackgroundColor = (Color)resources["ObbezoLightGrey"],
                    TextColor = (Color)resources["ObbezoGreen"],
                    BorderColor = (Color)resources["ObbezoGrey"],
                    BorderWidth = 2,
                    FontAttributes = FontAttributes.Bold,
                    CornerRadius = new Thickness(8),
                    Margin = new Thickness(0, 15, 0, 5),
                    Padding = new Thickness(0),
                };
                // The handler is an instance method, so each built button holds a reference to
                // this page.
                confirmButton.Clicked += this.ConfirmNC_Clicked;
                // A dynamic resource, unlike the values read once above, keeps the font size in
                // step if "FontLarge18" is replaced in the application resources later.
                confirmButton.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
                stackLayout.Children.Add(confirmButton);

                // The ScrollView lets the fixed-height label and button stay reachable when the
                // popup is shorter than its content.
                scrollView.Content = stackLayout;
                return scrollView;
            });
        }
    }
}
