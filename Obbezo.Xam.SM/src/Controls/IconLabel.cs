using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Label that draws its text with the Material Design icon font, so a MaterialIcons glyph shows
    /// as its icon.
    /// </summary>
    public class IconLabel : Label
    {
        public IconLabel()
        {
            SetDynamicResource(FontFamilyProperty, "MaterialFontFamily");
        }
    }
}
