using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
        private sealed partial class di
        {
            /// <summary>
            /// Builds the action panel in code. Visibility is driven by bindings to the page's
            /// binding context, so each binding resolves only once that context supplies these
            /// properties.
            /// </summary>
            internal object LoadDataTemplate()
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
                    Margin = new Thickness(30),
                    WidthRequest = 350
                };

                var stopButton = CreateButton("ObbezoGreen");
                stopButton.Text = "Stop/Pause Activity";
                stopButton.Clicked += root.VerifyEnd_Clicked;
                stopButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
                // Single-activity stop and multi stop share the IsMultiStart flag inverted, so
                // exactly one of the two stop buttons is visible at a time.
                stopButton.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsMultiStart", converter: (IValueConverter)Resource("BooleanInverter")));
                stackLayout.Children.Add(stopButton);

                var multiStopButton = CreateButton("ObbezoGreen");
                multiStopButton.Text = "Multi Stop/Pause Activities";
                multiStopButton.Clicked += root.VerifyMultiEnd_Clicked;
                multiStopButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                multiStopButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMultiStart"));
                stackLayout.Children.Add(multiStopButton);

                var completeLayout = new StackLayout();
                // Visibility is set on the container, so its separator and both complete buttons
                // hide together.
                completeLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("EnableFullyComplete"));

                completeLayout.Children.Add(new BoxView()
                {
                    BackgroundColor = Color.Gray,
                    HeightRequest = 1,
                    Margin = new Thickness(10)
                });

                var completeButton = CreateButton("ObbezoGrey");
                completeButton.Text = "Fully Complete";
                completeButton.Clicked += root.CompleteButton_Clicked;
                completeButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Same pairing as the stop buttons: "Fully Complete" shows for a single activity
                // and "Fully Complete All" for several. Both stay hidden whenever the enclosing
                // layout's EnableFullyComplete is false.
                completeButton.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsMultiStart", converter: (IValueConverter)Resource("BooleanInverter")));
                completeLayout.Children.Add(completeButton);

                var completeAllButton = CreateButton("ObbezoGrey");
                completeAllButton.Text = "Fully Complete All";
                completeAllButton.Clicked += root.VerifyMultiComplete_Clicked;
                completeAllButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                completeAllButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMultiStart"));
                completeLayout.Children.Add(completeAllButton);

                stackLayout.Children.Add(completeLayout);

                var ncSeparator = new BoxView()
                {
                    BackgroundColor = Color.Gray,
                    HeightRequest = 1,
                    Margin = new Thickness(10)
                };
                // The separator and the NC button bind to the same flag so the divider never shows
                // without the button beneath it.
                ncSeparator.SetBinding(VisualElement.IsVisibleProperty, new Binding("NCEnabled"));
                stackLayout.Children.Add(ncSeparator);

                var ncButton = CreateButton("ObbezoOrange");
                // The button text is bound rather than fixed, so the view model decides the label.
                ncButton.SetBinding(SfButton.TextProperty, new Binding("NCButtonText"));
                ncButton.Clicked += root.NC_Clicked;
                ncButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                ncButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("NCEnabled"));
                stackLayout.Children.Add(ncButton);

                scrollView.Content = stackLayout;
                return scrollView;
            }

            /// <summary>
            /// Builds the common button style. Only the text colour varies, and it is looked up by
            /// resource key through Resource.
            /// </summary>
            private SfButton CreateButton(string textColorKey)
            {
                var button = new SfButton
                {
                    HeightRequest = 55,
                    VerticalOptions = LayoutOptions.End,
                    FontFamily = FontResource("RobotoFontBold"),
                    BackgroundColor = (Color)Resource("ObbezoLightGrey"),
                    TextColor = (Color)Resource(textColorKey),
                    BorderColor = (Color)Resource("ObbezoGrey"),
                    BorderWidth = 2,
                    FontAttributes = FontAttributes.Bold,
                    CornerRadius = new Thickness(8),
                    Margin = new Thickness(0, 15, 0, 5),
                    Padding = new Thickness(0)
                };
                // Bound as a dynamic resource rather than read once, so the font size follows
                // later changes to the "FontLarge18" entry.
                button.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
                return button;
            }

            private object Resource(string key)
            {
                // Page resources take precedence over application resources. A key found in
                // neither makes the indexer on Application.Current.Resources throw
                // KeyNotFoundException.
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }

            private string FontResource(string key)
            {
                var value = Resource(key);
                // An OnPlatform<string> resource is unwrapped through its implicit string
                // conversion, so the font resolves per platform; any other value must already be a
                // string or the cast throws.
                return value is OnPlatform<string> platformValue ? (string)platformValue : (string)value;
            }
        }
    }
}
