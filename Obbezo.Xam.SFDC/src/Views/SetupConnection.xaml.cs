/*
 * Page code-behind that hands its input events to the SetupConnectionVM view model and keeps no
 * state of its own. Barcode and NFC input arrive through the scan and NFC handler interfaces. Any
 * exception from the view model for these is turned into an error alert with the error sound.
 * Button and combo-box events pass control values straight to the view model.
 */
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Syncfusion.XForms.ComboBox;
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupConnection : ViewPage<SetupConnectionVM>, IScanHandler, INfcHandler
    {
        public SetupConnection()
        {
            InitializeComponent();
        }

        public async Task HandleScan(Barcode barcode)
        {
            // Catching here means a bad code is reported to the user rather than thrown back to
            // whatever delivered the scan.
            try
            {
                await ViewModel.HandleScan(barcode);
            }
            catch (Exception e)
            {
                ViewModel.RequestAlert("Error", "Failed to determine login info from QR/barcode", "OK", WMSoundPlayer.Sounds.Error);
            }
        }

        public async Task HandleNfc(string[] data)
        {
            try
            {
                await ViewModel.HandleNfc(data);
            }
            catch (Exception e)
            {
                ViewModel.RequestAlert("Error", "Failed to determine login info from NFC Tag", "OK", WMSoundPlayer.Sounds.Error);
            }
        }

        public async void CheckURL(object sender, EventArgs e)
        {
            // Sends the protocol picker's position, not its text, so the view model must map each
            // index to a scheme.
            await ViewModel.CheckWebAPIConnection(httpSelect.SelectedIndex);
        }

        void CompanySelected(object sender, SelectionChangedEventArgs e)
        {
            SfComboBox comboBox = sender as SfComboBox;
            // The 'as' cast means an item that is not a Company clears SelectedCompany to null.
            ViewModel.SelectedCompany = comboBox.SelectedItem as Company;
        }

        private void Save(object sender, EventArgs e)
        {
            ViewModel.Save();
        }

    }
}
