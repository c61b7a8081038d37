using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class PINPage : ViewPage<PINPageVM>, IScanHandler, INfcHandler
    {
        /// <summary>
        /// Used when the server address is already known, for example after a QR code changed it.
        /// </summary>
        public PINPage (string webAPIURL)
        {
            InitializeComponent ();
            ViewModel.webAPIURL = webAPIURL;
        }
        public PINPage()
        {
            InitializeComponent();

            // Blocks the UI thread until the stored endpoint is read, because the view model must
            // have an address before the page first appears.
            var task1 = AppContext.Instance.GetCurrentWebAPI();
            task1.Wait();
            var WebAPIUrl = task1.Result;
            ViewModel.webAPIURL = WebAPIUrl; // This is the default endpoint, unless changed through the QR code

            // An empty string is the default when no logo URL has been saved.
            logo.Source = Preferences.Get("LogoURL", "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Set before setup so the view model knows the page is showing while it loads.
            ViewModel.IsVisible = true;
            await ViewModel.SetupPage();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.IsVisible = false; // PIN page is about to disappear
        }
        /// <summary>
        /// Returning true consumes the back press, so the sign-in page cannot be left this way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // No back button
            return true;
        }
        public async Task HandleScan(Barcode barcode)
        {
            try
            {
                await ViewModel.HandleScan(barcode);
            }
            catch(System.Exception ex)
            {
                // Any failure while reading the scan becomes an error alert with a sound instead
                // of an unhandled exception.
                ViewModel.RequestAlert("Error", "Failed to determine login info from QR/barcode", "OK", WMSoundPlayer.Sounds.Error);
            }
        }
        public async Task HandleNfc(string[] data)
        {
            try
            {
                await ViewModel.HandleNfc(data);
            }
            catch (System.Exception ex)
            {
                ViewModel.RequestAlert("Error", "Failed to determine login info from NFC Tag", "OK", WMSoundPlayer.Sounds.Error);
            }
        }
        void Settings_Tapped(object sender, EventArgs e)
        {
            App.PushSettings();
        }
        async void Firelist_Tapped(object sender, EventArgs e)
        {

            await ViewModel.ShowFirelist();
        }
    }
}
