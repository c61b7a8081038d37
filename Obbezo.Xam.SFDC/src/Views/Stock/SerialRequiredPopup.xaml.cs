/*
 * Hosts a serial-number page whose view model is built from the given args, bound as its binding
 * context and loaded at once. Barcode scans go to that view model, and it is told when the page
 * disappears.
 */
using System;
using System.Threading.Tasks;

using Autofac;

using Rg.Plugins.Popup.Pages;

using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Stock;
using Obbezo.Xam.SFDC.ViewModels.Stock;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.Stock
{
    public partial class SerialRequiredPopup : ContentPage, IScanHandler
    {
        SerialRequiredBaseVM ViewModel;

        public SerialRequiredPopup(SerialsRequiredArgs args)
        {
            InitializeComponent();
            // The container returns a factory delegate, which is called with args to make the scan
            // view model.
            ViewModel = AppContainer.Container.Resolve<SerialRequiredScanVM.Factory>()(args);
            BindingContext = ViewModel;
            ViewModel.LoadData(true);
        }

        public async Task HandleScan(Barcode barcode)
        {
            await ViewModel.HandleScan(barcode);
        }

        protected override void OnDisappearing()
        {
            // The view model is notified before the base page handling runs.
            ViewModel.OnClose();
            base.OnDisappearing();
        }
    }
}
