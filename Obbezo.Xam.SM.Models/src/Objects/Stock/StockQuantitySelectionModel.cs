using System.Windows.Input;
using MvvmHelpers;
using Xamarin.Forms;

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

        /// <summary>
        /// The stock item's code, heading the selection.
        /// </summary>
        public string Title => StockItem?.Code;

        public string SubTitle => StockItem?.Name;

        /// <summary>
        /// One more unit, up to MaxQuantity unless over-selection is allowed.
        /// </summary>
        public ICommand IncreaseQuantityCommand => new Command(() =>
        {
            if (AllowOverSelection || SelectedQuantity + 1 <= MaxQuantity)
                SelectedQuantity += 1;
        });

        /// <summary>
        /// One unit fewer, down to none.
        /// </summary>
        public ICommand DecreaseQuantityCommand => new Command(() =>
        {
            if (SelectedQuantity >= 1)
                SelectedQuantity -= 1;
        });
    }
}
