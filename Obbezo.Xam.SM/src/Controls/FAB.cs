using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Round floating action button whose Text is a MaterialIcons glyph; BackgroundColor gives the
    /// circle its colour.
    /// </summary>
    public class FAB : Button
    {
        public FAB()
        {
            SetDynamicResource(FontFamilyProperty, "MaterialFontFamily");
            WidthRequest = 56;
            HeightRequest = 56;
            CornerRadius = 28;
            FontSize = 26;
            Padding = 0;
            Margin = 12;
            TextColor = Color.White;
        }
    }
}
