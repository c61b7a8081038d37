/*
 * Page that loads a web view whose address comes from stored preferences and the signed-in user's
 * pin; its toolbar handler calls App.PushPinPage.
 */
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.ViewModels.Holiday;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Views
{
	public partial class Holiday : Controls.ViewPage<HolidayVM>
	{
        public Holiday()
        {
            InitializeComponent();

            string urlToLoad = string.Empty;
            var userDetails = Models.Context.AppContext.Instance.CurrentUserLogin;
            
            // Missing preferences become empty strings; with WAPTAURL u, WAPTALocation L and pin
            // 1234 this gives u?Location=L&SubmitConfirm=0&LoginID=1234. CurrentUserLogin must be
            // set before the page is created.
            urlToLoad = Preferences.Get("WAPTAURL", string.Empty) + "?Location=" + Preferences.Get("WAPTALocation", string.Empty) +
                "&SubmitConfirm=0&LoginID=" + userDetails.pin;

            webView.Source = urlToLoad;

        }

        /// <summary>
        /// User closes the holiday page with the toolbar tap
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event Args</param>
        void CloseHoliday_Clicked(System.Object sender, System.EventArgs e)
        {
            App.PushPinPage();
        }
    }
}
