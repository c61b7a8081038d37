/*
 * Shows a stock transfer's items by resolving a view model for that transfer from the Autofac
 * container's factory, binding it to the page, and loading its data whenever the page appears.
 */
using System;
using Autofac;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.ViewModels;

namespace Obbezo.Xam.SM.Views
{

    public partial class StockTransferItemsPage : SMContentPage
    {
        StockTransferItemsVM ViewModel;

        public StockTransferItemsPage(StockTransfer transfer)
        {
            InitializeComponent();
            BindingContext = ViewModel = AppContainer.Container.Resolve<StockTransferItemsVM.Factory>()(transfer);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so returning to this page reloads the view model's
            // data rather than keeping what was loaded before.
            await ViewModel.LoadData(true);
        }
    }
}
