/*
 * Scan-entry page model for serial-numbered or batch-tracked stock, built on SerialRequiredBaseVM
 * and created through the Autofac Factory delegate. The constructor that takes arguments runs
 * after the base constructor. For Add and Remove actions it reloads and validates the items
 * already chosen; otherwise it lowers Quantity by the amount already chosen. It then sets the
 * title, the empty-list message and which stock figures are shown. LoadDataInternal defers to the
 * base and returns the current ListItems, and RemoveItem only edits that list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Stock;
using Acr.UserDialogs;
using System.Collections;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.ViewModels.Stock
{
    public class SerialRequiredScanVM : SerialRequiredBaseVM, IScanHandler
    {
        #region Constructors
        public SerialRequiredScanVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {

        }

        /// <summary>
        /// ShowExistingSerials, Quantity and TraceableType are read here after the base constructor
        /// has run with the same args.
        /// </summary>
        public SerialRequiredScanVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler, SerialsRequiredArgs args) : base(ds, repo, errorHandler, args)
        {
            if (ShowExistingSerials)
            {
                // Existing items are put back into the list, and each is then validated one by
                // one.
                ListItems.Reset(args.CurrentItems, false);
                foreach (var item in args.CurrentItems)
                    ValidateItem(item);
            }
            else
                Quantity -= args.CurrentItems.Sum(c => c.QuantitySelected);

            // Any traceable type other than Batch_Item gets the serial-number title.
            Title = TraceableType == TraceableType.Batch_Item ? "Scan Batch Items" : "Scan Serial Numbers";
            ListEmptyMessageOverride = args.ListEmptyMessageOverride;
            this._ShowCurrentStockQuantityFigure = args.ShowCurrentStockQuantityFigure;
            this._ShowQuantityAllocatedFigure = args.ShowQuantityAllocatedFigure;
            this._ShowQuantityPickedFigure = args.ShowQuantityPickedFigure;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Override for the checkbox that determines whether to display existing serials
        /// </summary>
        protected override bool ShowExistingSerials => Action == Models.Stock.SerialsRequiredArgs.Action.Add || Action == Models.Stock.SerialsRequiredArgs.Action.Remove;

        /// <summary>
        /// ListEmptyMessage depends on this value, so both are notified. The ordinal comparison
        /// treats two nulls as equal.
        /// </summary>
        private string ListEmptyMessageOverride
        {
            get => listEmptyMessageOverride; set
            {
                if (string.Equals(listEmptyMessageOverride, value, StringComparison.Ordinal))
                    return;
                listEmptyMessageOverride = value;
                OnPropertyChanged(nameof(ListEmptyMessage));
                OnPropertyChanged(nameof(ListEmptyMessageOverride));
            }
        }
        private string listEmptyMessageOverride;

        public override string ListEmptyMessage
        {
            get
            {
                // Order of choice: a non-empty override wins. Next, with no stock record or a
                // non-batch type, the generic serial message is used. Otherwise the batch message
                // is shown, headed by the item's code and name.
                if (!String.IsNullOrEmpty(ListEmptyMessageOverride))
                    return ListEmptyMessageOverride;
                else if (StockQuantityRecord == null || TraceableType != TraceableType.Batch_Item)
                    return $"No Serials Selected - Scan serial numbers or type them manually above.";
                else
                    return $"{StockQuantityRecord.StockItem.Code}" +
                        $"{Environment.NewLine}{StockQuantityRecord.StockItem.Name}{Environment.NewLine}" +
                        $"{Environment.NewLine}No Batch Items Selected - Scan batch items or type them manually above.";
            }
        }

        /// <summary>
        /// Determines whether the Actual Stock Quantity value should be displayed
        /// </summary>
        public bool ShowCurrentStockQuantityFigure => _ShowCurrentStockQuantityFigure && Action != Models.Stock.SerialsRequiredArgs.Action.NoChecks;

        /// <summary>
        /// Determines whether the Quantity Picked value should be displayed
        /// </summary>
        public bool ShowQuantityPickedFigure => _ShowQuantityPickedFigure && Action != Models.Stock.SerialsRequiredArgs.Action.NoChecks;

        /// <summary>
        /// Determines whether the Quantity Allocated value should be displayed
        /// </summary>
        public bool ShowQuantityAllocatedFigure => _ShowQuantityAllocatedFigure && Action != Models.Stock.SerialsRequiredArgs.Action.NoChecks;

        /// <summary>
        /// These default to true and are overwritten from args only by the constructor that takes
        /// args. Each getter also hides its figure under the NoChecks action.
        /// </summary>
        private bool _ShowCurrentStockQuantityFigure = true;
        private bool _ShowQuantityAllocatedFigure = true;
        private bool _ShowQuantityPickedFigure = true;

        #endregion

        #region Methods
        protected override async Task<IEnumerable<TraceableItem>> LoadDataInternal()
        {
            // The base result is discarded, so callers get ListItems as the base load left it.
            await base.LoadDataInternal();
            return ListItems;
        }

        internal override void RemoveItem(TraceableItem item)
        {
            // Only the list is changed here. Quantity is not adjusted by this override.
            ListItems.Remove(item);
        }
        #endregion

        #region DI
        /// <summary>
        /// Autofac provides this factory
        /// </summary>
        /// <param name="args"></param>
        /// <returns>SerialRequiredScanVM</returns>
        public delegate SerialRequiredScanVM Factory(SerialsRequiredArgs args);
        #endregion
    }
}
