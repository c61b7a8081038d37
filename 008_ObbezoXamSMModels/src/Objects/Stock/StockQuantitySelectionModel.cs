using MvvmHelpers;

namespace Obbezo.Xam.SM.Models.Objects.Stock
{
    /// <summary>
    /// A quantity of a stock item the user is choosing, from a warehouse level, up to
    /// MaxQuantity unless over-selection is allowed.
    /// </summary>
    public class StockQuantitySelection : ObservableObject
    {
        private decimal _selectedQuantity;

        public long StockItemID { get; set; }

        public StockItem StockItem { get; set; }

        public long WarehouseID { get; set; }

        public WarehouseItemLevel WarehouseItemLevel { get; set; }

        public decimal MaxQuantity { get; set; }

        public decimal SelectedQuantity
        {
            get => _selectedQuantity;
            set => SetProperty(ref _selectedQuantity, value);
        }

        public bool AllowOverSelection { get; set; }

        /// <summary>
        /// Why the stock is being selected, shown to the user.
        /// </summary>
        public string SelectionReason { get; set; }
    }
}
