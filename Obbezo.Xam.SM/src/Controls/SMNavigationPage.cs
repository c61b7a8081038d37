using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Navigation stack for the app's sections. The implicit NavigationPage style does not reach
    /// subclasses, so the bar colours are taken from the same resources here.
    /// </summary>
    public class SMNavigationPage : NavigationPage
    {
        public SMNavigationPage(Page root) : base(root)
        {
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue("ObbezoDarkGrey", out var barColour))
            {
                BarBackgroundColor = (Color)barColour;
            }
            BarTextColor = Color.White;
        }
    }
}
