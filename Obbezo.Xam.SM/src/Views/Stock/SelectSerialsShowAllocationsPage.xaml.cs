/*
 * Builds a tabbed page with a serial-selection tab placed first and selected, beside an
 * allocations tab whose view model is resolved from the Autofac container for the given warehouse
 * item level and loaded immediately.
 */
using Autofac;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels.Stock;
using Obbezo.Xam.SM.Views.Stock;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Views.Stock
{
    public partial class SelectSerialsShowAllocationsPage : TabbedPage
    {
        AllocationsVM allocationsViewModel;

        public SelectSerialsShowAllocationsPage(WarehouseItemLevel whItemLevel, StockQuantitySelection quantitySelection, bool foundStock, StockQuantityHandler returnFunction, CaseAppointment apt)
        {
            InitializeComponent();
            var serialSelectionPage = new SerialSelectionPage(quantitySelection, foundStock, returnFunction, apt);
            // Inserting at index 0 puts this tab ahead of any tabs declared in the XAML markup.
            this.tabPage.Children.Insert(0, serialSelectionPage);
            this.tabPage.SelectedItem = serialSelectionPage;
            // The view model is built through its container-resolved factory, and the field keeps
            // it for the load call below.
            this.allocationsPage.BindingContext = allocationsViewModel = AppContainer.Container.Resolve<AllocationsVM.Factory>().Invoke(whItemLevel);
            allocationsViewModel.LoadData(true);
        }
    }
}
