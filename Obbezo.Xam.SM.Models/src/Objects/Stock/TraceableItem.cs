using System;
using System.Windows.Input;
using MvvmHelpers;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models.Objects.Stock
{
    /// <summary>
    /// A serial or batch number of a stock item with its quantities. The subclasses are the
    /// tables where such numbers are kept: in a warehouse, allocated to a case, used on a case or
    /// on a stock transfer. QuantitySelected is what the user has picked from QuantityInStock.
    /// </summary>
    public class TraceableItem : ObservableObject, ISearchable<TraceableItem>
    {
        private decimal _quantityInStock;
        private decimal _quantitySelected;
        private decimal _quantityAllocated;
        private bool _isSelected;

        /// <summary>
        /// The row's key on the device.
        /// </summary>
        [PrimaryKey, AutoIncrement, JsonIgnore]
        public long LocalID { get; set; }

        public long TraceableItemID { get; set; }

        public long TraceableBinItemID { get; set; }

        public string IdentificationNo { get; set; }

        public decimal QuantityInStock
        {
            get => _quantityInStock;
            set => SetProperty(ref _quantityInStock, value);
        }

        public decimal QuantitySelected
        {
            get => _quantitySelected;
            set
            {
                if (SetProperty(ref _quantitySelected, value))
                    IsSelected = value > 0;
            }
        }

        public decimal QuantityAllocated
        {
            get => _quantityAllocated;
            set
            {
                if (SetProperty(ref _quantityAllocated, value))
                    OnPropertyChanged(nameof(IsAllocatedForThisCase));
            }
        }

        /// <summary>
        /// Selecting a serial picks one unit of it (unless some is picked already); clearing it
        /// picks none.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (SetProperty(ref _isSelected, value))
                    QuantitySelected = value ? Math.Max(QuantitySelected, 1) : 0;
            }
        }

        /// <summary>
        /// True when some of this number is allocated to the case being worked on.
        /// </summary>
        [Ignore, JsonIgnore]
        public virtual bool IsAllocatedForThisCase => QuantityAllocated > 0;

        /// <summary>
        /// Selects one more unit, up to the quantity in stock.
        /// </summary>
        [Ignore, JsonIgnore]
        public ICommand IncreaseQuantityCommand => new Command(() =>
        {
            if (QuantitySelected < QuantityInStock)
                QuantitySelected += 1;
        });

        /// <summary>
        /// Selects one unit fewer, down to none.
        /// </summary>
        [Ignore, JsonIgnore]
        public ICommand DecreaseQuantityCommand => new Command(() =>
        {
            if (QuantitySelected > 0)
                QuantitySelected -= 1;
        });

        [Ignore, JsonIgnore]
        public Func<TraceableItem, string, bool> SearchFunction => (item, filter) =>
            string.IsNullOrEmpty(filter) || (IdentificationNo?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
    }

    /// <summary>
    /// A serial or batch held in a warehouse.
    /// </summary>
    public class WarehouseTraceableItem : TraceableItem
    {
        [ForeignKey(typeof(WarehouseItemLevel))]
        public long WarehouseItemID { get; set; }

        /// <summary>
        /// Raised when the user selects more than is in stock; the handler completes the source
        /// with true to accept the selection.
        /// </summary>
        public event EventHandler<System.Threading.Tasks.TaskCompletionSource<bool>> HandleOverSelectionEvent;

        /// <summary>
        /// Asks the page whether to accept a selection above the quantity in stock.
        /// </summary>
        public System.Threading.Tasks.Task<bool> RequestOverSelection()
        {
            var source = new System.Threading.Tasks.TaskCompletionSource<bool>();
            var handler = HandleOverSelectionEvent;
            if (handler == null)
                source.TrySetResult(false);
            else
                handler(this, source);
            return source.Task;
        }
    }

    /// <summary>
    /// A serial or batch allocated to a case.
    /// </summary>
    public class CaseAllocatedTraceableItem : TraceableItem
    {
        [ForeignKey(typeof(CaseAllocatedStock))]
        public int? CaseAllocatedStockID { get; set; }
    }

    /// <summary>
    /// A serial or batch used on a case.
    /// </summary>
    public class CaseUsedTraceableItem : TraceableItem
    {
        [ForeignKey(typeof(CaseUsedStock))]
        public long CaseUsedStockID { get; set; }
    }

    /// <summary>
    /// A serial or batch on a stock transfer line.
    /// </summary>
    public class StockTransferTraceableItem : TraceableItem
    {
        [ForeignKey(typeof(StockTransferItem))]
        public long ObbezoStockTransferItemID { get; set; }
    }
}
