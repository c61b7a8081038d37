/*
 * Page bound to a StockSearchVM that optionally gives its view model a WarehouseItem callback and
 * forwards each appearance to it.
 */
using System;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels;

namespace Obbezo.Xam.SM.Views
{
    public partial class StockSearchPage : Controls.ViewPage<StockSearchVM>
    {
        public StockSearchPage()
        {
            InitializeComponent();
        }

        public StockSearchPage(Action<WarehouseItem> tapAction)
        {
            InitializeComponent();
            // Without this constructor, ItemSelectedAction is left untouched.
            ViewModel.ItemSelectedAction = tapAction;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs after the base page's own appearing logic.
            ViewModel.OnAppearing();
        }
    }
}
