/*
 * Hosts the stock list view model in a page, which can be set up with a tap callback and
 * visibility flags, and passes the page's appearing event on to the view model.
 */
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels;
using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Views
{
    public partial class StockListPage : Controls.ViewPage<StockListVM>
    {
        public StockListPage()
        {
            InitializeComponent();
        }
        public StockListPage(Action<WarehouseItem> tapAction, bool showItemsWithoutFreeStock, bool allowWarehouseSelection)
        {
            InitializeComponent();

            // Both flags are stored inverted: allowing warehouse selection clears
            // DenyWarehouseChanges, and showing items without free stock clears HideZeroQuantity.
            ViewModel.DenyWarehouseChanges = !allowWarehouseSelection;
            ViewModel.ItemSelectedAction = tapAction;
            ViewModel.HideZeroQuantity = !showItemsWithoutFreeStock;
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();
            // The base handling runs first, then the view model's own appearing logic.
            ViewModel.OnAppearing();
        }
    }
}
