/*
 * Hands barcode scans and NFC tag reads to the page's view model, which works out login details
 * from them. Any exception from either handler is caught and becomes an error alert with an error
 * sound, so nothing propagates to the caller.
 */
using System;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectToAPIPage : ViewPage<ViewModels.Infrastructure.ConnectToAPIVM>, IScanHandler, INfcHandler
    {
        public ConnectToAPIPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every exception from the view model gives the same fixed message, and the exception's
        /// details are dropped.
        /// </summary>
        public async System.Threading.Tasks.Task HandleScan(Models.Infrastructure.Barcode barcode)
        {
            try
            {
                await ViewModel.HandleScan(barcode);
            }
            catch (Exception ex)
            {
                ViewModel.RequestAlert("Error", "Failed to determine login info from QR/barcode", "OK", WMSoundPlayer.Sounds.Error);
            }
        }

        /// <summary>
        /// Mirrors HandleScan for NFC data, with only the alert text differing.
        /// </summary>
        public async System.Threading.Tasks.Task HandleNfc(string[] data)
        {
            try
            {
                await ViewModel.HandleNfc(data);
            }
            catch (Exception ex)
            {
                ViewModel.RequestAlert("Error", "Failed to determine login info from NFC Tag", "OK", WMSoundPlayer.Sounds.Error);
            }
        }
    }
}
