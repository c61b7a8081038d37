using Xamarin.Forms;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.ViewModels;
using Obbezo.Xam.SFDC.Controls;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
        private View CreateQuantityCompleteView()
        {
            var entry = new Entry
            {
                Placeholder = "Quantity Completed",
                Style = (Style)GetResource("EntryStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Numeric,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 250d
            };
            // The path resolves against the page's BindingContext. An unknown property name fails
            // silently, and the entered text stays a string.
            entry.SetBinding(Entry.TextProperty, "NewQuantityComplete");
            // A dynamic resource follows later changes to "FontLarge", whereas GetResource values
            // are read once, when the view is built.
            entry.SetDynamicResource(Entry.FontSizeProperty, "FontLarge");

            var button = new Button
            {
                Text = "Stop/Pause",
                Style = (Style)GetResource("ButtonGreenButtonStyle"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontFamily = (string)GetResource("RobotoFontBold"),
                BackgroundColor = (Color)GetResource("ObbezoLightGrey"),
                TextColor = (Color)GetResource("ObbezoGreen"),
                BorderColor = (Color)GetResource("ObbezoGrey"),
                BorderWidth = 2d,
                FontAttributes = FontAttributes.Bold,
                CornerRadius = 8,
                Margin = new Thickness(0d, 15d, 0d, 5d),
                Padding = new Thickness(0d)
            };
            button.SetDynamicResource(Button.FontSizeProperty, "FontLarge18");
            button.Clicked += QtyCompleteButton_Clicked;

            var stack = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(30d),
                WidthRequest = 150d
            };
            stack.Children.Add(entry);
            stack.Children.Add(button);

            return new ScrollView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White,
                Content = stack
            };
        }

        /// <summary>
        /// Looks the key up in the page's own resources first, then falls back to the
        /// application-wide dictionary. That fallback indexer throws KeyNotFoundException when the
        /// key is absent, and the callers' casts throw InvalidCastException on a wrong type.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
