/*
 * Builds a tabbed page whose view model comes from a container-resolved factory given the
 * appointment, item level, requested quantity and success callback; its allocations tab gets its
 * own view model.
 */
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels.Stock;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoundStockPage : TabbedPage
    {
        ViewModels.FoundStockVM ViewModel;

        public FoundStockPage(Models.Objects.CaseAppointment apt, Models.Objects.Stock.WarehouseItemLevel whItemLevel, decimal requestedQuantity, Action successHandler)
        {
            InitializeComponent();
            // The view model is stored in ViewModel and also made the page's binding context.
            BindingContext = ViewModel = AppContainer.Container.Resolve<ViewModels.FoundStockVM.Factory>()(apt, whItemLevel, requestedQuantity, successHandler);

            // This runs after InitializeComponent, which creates allocationsPage; it gives that
            // tab its own binding context instead of the page's.
            allocationsPage.BindingContext = AppContainer.Container.Resolve<AllocationsVM.Factory>()(whItemLevel);
        }
    }
}
