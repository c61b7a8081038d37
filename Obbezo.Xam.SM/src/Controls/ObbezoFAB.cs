/*
 * Floating action button sized 80 wide, and 80 tall on UWP or 92 tall on other platforms.
 */
namespace Obbezo.Xam.SM.Controls
{
    public class ObbezoFAB: SuaveControls.Views.FloatingActionButton
    {
        public ObbezoFAB()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "UWP") {
                HeightRequest = 80;
            } else {
                HeightRequest = 92;
            }
            WidthRequest = 80;
        }
    }
}
