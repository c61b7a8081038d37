/*
 * Page for Bluetooth devices, backed by BluetoothDevicesVM through ViewPage; the constructor
 * builds the XAML view and then asks the view model to load its data.
 */
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.Infrastructure
{
    public partial class BluetoothDevices : ViewPage<BluetoothDevicesVM>
    {
        #region Constructors

        public BluetoothDevices()
        {
            InitializeComponent();

            // LoadData is async void, so the constructor returns before loading finishes.
            LoadData();
        }

        #endregion

        #region Methods

        private async void LoadData()
        {
            await ViewModel.LoadData(true);
        }

        #endregion
    }
}
