/*
 * Lists the Bluetooth devices that the platform Bluetooth handler reports and starts a connection
 * to the one the user picks. After a pick the view model shows a loading state and waits for the
 * "ScannerAttached" or "ScannerDetached" message, each of which reloads the list. On attach, the
 * device name is also stored as the "LastBTDevice" setting in the local repository.
 */
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using Obbezo.Xam.SFDC.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels.Infrastructure
{
    public class BluetoothDevicesVM : XamListVM<BluetoothDevice>
    {
        public BluetoothDevicesVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
            // The message payload is cast to the device name. The list is reloaded first, and then
            // the setting with the key LastBTDevice is written with that name.
            AddSubscription("ScannerAttached", new Action<object>(async (deviceName) => {
                await LoadData(false);
                await LocalRepo.CreateUpdateRecord<Setting>(c => c.Key == "LastBTDevice", (setting) => {
                    setting.Key = "LastBTDevice";
                    setting.Value = (string)deviceName;
                }, true);
            }));
            AddSubscription("ScannerDetached", new Action<object>(async (service) => {
                await LoadData(false);
            }));
        }

        public override ICommand ItemSelectedCommand
        {
            get
            {
                // The selected item is cast to BluetoothDevice, and its name is passed to the
                // handler's Start.
                return new Command((item) => {
                    LoadingText = "Connecting Bluetooth Device";
                    IsLoading = true;
                    DependencyService.Get<IBluetoothHandler>().Start((item as BluetoothDevice).Name);
                });
            }
        }

        public override string LoadingMessage
        {
            get
            {
                return "Searching For Bluetooth Devices";
            }
        }

        protected override async Task<IEnumerable<BluetoothDevice>> LoadDataInternal()
        {
            // GetDevices returns synchronously, so its result is wrapped in a completed task to
            // fit the async override.
            return await Task.FromResult(DependencyService.Get<IBluetoothHandler>().GetDevices(false));
        }
    }
}
