/*
 * Drives a modal page that collects serial or batch numbers for one stock record. Typed or scanned
 * entries go through OnAddSerial. It matches them against ListItems or builds new TraceableItem
 * rows, then starts per-row or per-list validation whose tasks are kept in ValidationTasks, keyed
 * by row. Quantity, GoodsType and TraceableType are set from SerialsRequiredArgs in the
 * constructor, and they decide what CanAddSerial, FullyPopulated and the matching rules allow.
 * Completion waits for every stored task, closes the modal and hands the tasks to Callback;
 * closing without completing hands it null instead. Subclasses supply RemoveItem and whether
 * existing serials are shown.
 */
using Autofac;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Classes;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.Models.Stock;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels.Stock
{
    /// <summary>
    /// Base view model for requesting seral / batches, comes with a basic modal methods of OnAddSerial and OnCompleteSelection
    /// </summary>
    public abstract class SerialRequiredBaseVM : Base.XamListWithSearchVM<TraceableItem>, Classses.IScanHandler
    {
        #region Serial Number Requiement Properties

        /// <summary>
        /// Passed as the second argument to Callback and to ValidateList, both on completion and on
        /// close without completion.
        /// </summary>
        protected abstract bool ShowExistingSerials { get; }

        /// <summary>
        /// Left to subclasses; nothing in this class reads it.
        /// </summary>
        public abstract string ListEmptyMessage { get; }

        /// <summary>
        /// Text Entry for Serial
        /// </summary>
        public string SerialEntry
        {
            get => _serialEntry;
            set
            {
                // The comparison is ordinal, so a change only in letter case still counts as new
                // text and re-raises both notifications.
                if (string.Equals(_serialEntry, value, StringComparison.Ordinal))
                    return;
                _serialEntry = value;
                // CanAddSerial depends on the entry having text, so the add button's state is
                // refreshed on every edit.
                OnPropertyChanged(nameof(CanAddSerial));

                OnPropertyChanged(nameof(SerialEntry));
            }
        }

        /// <summary>
        /// Returns if the serial collection was succesful, setting this will invoke the callback
        /// </summary>
        private bool SerialCollectionSuccess
        {
            get => _serialCollectionSuccess;
            set
            {
                // Only completion sets this to true and nothing here resets it, so after a
                // completion OnClose stops reporting a cancelled collection.
                if (_serialCollectionSuccess == value) return;
                _serialCollectionSuccess = value;
                OnPropertyChanged(nameof(SerialCollectionSuccess));
            }
        }

        /// <summary>
        /// Message to show when loading <see cref="XamListWithSearchVM{T}.LoadDataInternal"/>
        /// </summary>
        public override string LoadingMessage => "Loading Items";

        /// <summary>
        /// Quantity
        /// </summary>
        protected decimal Quantity
        {
            get => _quantity;
            set
            {
                if (decimal.Equals(_quantity, value))
                    return;
                // Quantity is the required total. It feeds the selected/required text, the
                // exact-match check in FullyPopulated and the add limit in CanAddSerial, so all of
                // them are re-raised.
                _quantity = value;
                OnPropertyChanged(nameof(SerialStatus));
                OnPropertyChanged(nameof(FullyPopulated));
                OnPropertyChanged(nameof(CanAddSerial));
                OnPropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// Copied from the stock item in LoadDataInternal. When it is true, HandleScan passes
        /// Quantity as the amount to select for the scanned entry instead of adding one.
        /// </summary>
        private bool AutoSetPickQuantityToRequiredQuantity
        {
            get => _autoSetPickQuantityToRequiredQuantity;
            set
            {
                if (_autoSetPickQuantityToRequiredQuantity == value)
                    return;
                _autoSetPickQuantityToRequiredQuantity = value;

                OnPropertyChanged(nameof(AutoSetPickQuantityToRequiredQuantity));
            }
        }

        /// <summary>
        /// Should the list of serials be shown
        /// </summary>
        protected bool ShowSerialList
        {
            // Read in both add paths: when it is true on a Return, an entry not already in
            // ListItems is refused with an alert instead of becoming a new row.
            get => _showSerialList;
            set
            {
                if (_showSerialList == value) return;
                _showSerialList = value;
                OnPropertyChanged(nameof(ShowSerialList));
            }
        }

        /// <summary>
        /// Callback function to invoke when serial collection (success/fail) has completed
        /// </summary>
        private Action<IEnumerable<Task<TraceableItem>>, bool> Callback
        {
            // On completion it receives the stored validation tasks, and on close without
            // completion it receives null. In both cases ShowExistingSerials is passed as the
            // flag.
            get => _callback;
            set
            {
                if (Equals(Callback, value))
                    return;
                _callback = value;
                OnPropertyChanged(nameof(Callback));
            }
        }

        /// <summary>
        /// Function to validate this list
        /// </summary>
        protected Action<IEnumerable<TraceableItem>, bool> ValidateList
        {
            // Invoked once on completion with all of ListItems, zero-quantity rows included,
            // before the validation tasks are waited on.
            get => _validateList;
            set
            {
                if (Equals(ValidateList, value))
                    return;
                _validateList = value;
                OnPropertyChanged(nameof(ValidateList));
            }
        }

        /// <summary>
        /// Function to validate an item in the list
        /// </summary>
        private Func<TraceableItem, Task<bool>> ValidateItemFunction
        {
            // Used by ValidateItem for single rows. A false result either cuts the row back to its
            // stock or removes it.
            get => _validateItemFunction;
            set
            {
                if (Equals(ValidateItemFunction, value))
                    return;
                _validateItemFunction = value;
                OnPropertyChanged(nameof(ValidateItemFunction));
            }
        }

        /// <summary>
        /// Function to validate an item in the list
        /// </summary>
        private Func<List<TraceableItem>, Task<bool>> ValidateItemsFunction
        {
            // Used by ValidateItems for the multi-line serial path, where the whole group stands
            // or falls on one result.
            get => _validateItemsFunction;
            set
            {
                if (Equals(ValidateItemsFunction, value))
                    return;
                _validateItemsFunction = value;
                OnPropertyChanged(nameof(ValidateItemsFunction));
            }
        }

        /// <summary>
        /// Indicated the type of action that is being performed
        /// </summary>
        protected SerialsRequiredArgs.Action Action
        {
            // Stored only; no logic in this class branches on it.
            get => _action;
            set
            {
                if (_action == value) return;
                _action = value;
                OnPropertyChanged(nameof(Action));
            }
        }

        /// <summary>
        /// What Type of Goods Type are we dealing with
        /// </summary>
        protected StockQuantityRecord.GoodsTypes GoodsType
        {
            get => _goodsType;
            set
            {
                // GoodsType chooses the matching rule in the add paths and whether the quantity
                // limit applies, so stocktake status and CanAddSerial are re-raised with it.
                if (_goodsType == value) return;
                _goodsType = value;
                OnPropertyChanged(nameof(IsStocktake));
                OnPropertyChanged(nameof(CanAddSerial));
                OnPropertyChanged(nameof(GoodsType));
            }
        }

        /// <summary>
        /// The type of tracking to be used
        /// </summary>
        public TraceableType TraceableType
        {
            get => _tType;
            private set
            {
                // Set only in the constructor. BatchNoRequired lifts the quantity limit on adding
                // and turns on re-validation whenever a row's quantity changes.
                if (_tType == value) return;
                _tType = value;
                OnPropertyChanged(nameof(CanAddSerial));
                OnPropertyChanged(nameof(TraceableType));
            }
        }

        /// <summary>
        /// Maps each row to the latest task validating it. Completion waits on all the values and
        /// passes them to Callback, so a row removed from this map is neither waited on nor
        /// reported.
        /// </summary>
        private Dictionary<TraceableItem, Task<TraceableItem>> _validationTasks = new Dictionary<TraceableItem, Task<TraceableItem>>();

        /// <summary>
        /// Holder of Validation Tasks
        /// </summary>
        private Dictionary<TraceableItem, Task<TraceableItem>> ValidationTasks
        {
            get => _validationTasks;
            set
            {
                if (Equals(ValidationTasks, value))
                    return;
                _validationTasks = value;
                OnPropertyChanged(nameof(RemoveCommand));
                OnPropertyChanged(nameof(ValidationTasks));
            }
        }

        /// <summary>
        /// Stock Quantitty Record for the Item in Question
        /// </summary>
        protected StockQuantityRecord StockQuantityRecord
        {
            get => _stockQuantityRecord;
            set
            {
                if (Equals(_stockQuantityRecord, value))
                    return;
                _stockQuantityRecord = value;
                OnPropertyChanged(nameof(StockQuantityRecord));
            }
        }

        //property to hold product group batch attributes  
        protected IEnumerable<ProductGroupBatchAttribute> ProductGroupBatchAttributes
        {
            // Set to an empty list in the constructor. Rows built with attributes each receive a
            // new list holding these entries.
            get => _productGroupBatchAttributes;
            set
            {
                if (Equals(ProductGroupBatchAttributes, value))
                    return;
                _productGroupBatchAttributes = value;
                OnPropertyChanged(nameof(ProductGroupBatchAttributes));
            }
        }

        #endregion Serial Number Requiement Properties

        #region Calculated Properties

        /// <summary>
        /// Sums QuantitySelected over all rows, then appends the required quantity; e.g. rows
        /// selecting 2 and 1 with Quantity 5 give "3/5".
        /// </summary>
        public string SerialStatus => ListItems.Sum(c => c.QuantitySelected) + "/" + Quantity;

        public bool FullyPopulated
        {
            get
            {
                // With no visible rows this is false even when Quantity is 0. Otherwise the
                // selected total must equal the requirement exactly, so 6 selected of 5 is not
                // fully populated.
                if (ListItems.VisibleItemsCount > 0)
                    return ListItems.Sum(c => c.QuantitySelected) == Quantity;
                else
                    return false;
            }
        }

        /// <summary>
        /// Constant true, so the complete command is always enabled and the check at the start of
        /// OnCompleteSelection always passes.
        /// </summary>
        public bool CanCompleteSelection => true;

        #endregion Calculated Properties

        #region IsShowBatchWeightEntry

        /// <summary>
        /// Set in the constructor from the stock item's batch-weight flag.
        /// </summary>
        public Boolean IsShowBatchWeightEntry
        {
            get => _isShowBatchWeightEntry;
            set
            {
                if (_isShowBatchWeightEntry == value) return;
                _isShowBatchWeightEntry = value;
                OnPropertyChanged(nameof(IsShowBatchWeightEntry));
            }
        }


        #endregion IsShowBatchWeightEntry

        #region Visibility of Add button and Auto complete

        /// <summary>
        /// Is this a stocktake, if so bypass checks for validity.
        /// </summary>
        private bool IsStocktake
        {
            get
            {
                // Both plain stocktakes and cycle-count stocktakes count.
                if (GoodsType == StockQuantityRecord.GoodsTypes.Stocktake || GoodsType == StockQuantityRecord.GoodsTypes.StocktakeCycleCount)
                    return true;
                else
                    return false;
            }
        }

        public bool CanAddSerial
        {
            get
            {
                // Stocktakes may always add, even past the required quantity or with an empty
                // entry; a blank entry is then caught inside OnAddSerial.
                if (IsStocktake) return true;
                else
                {
                    // Batches need only some text, since one batch row can carry any quantity.
                    // Serials must also stay under the required total: with 3 selected of 3,
                    // adding is disabled.
                    if (TraceableType == TraceableType.BatchNoRequired)
                    {
                        return !string.IsNullOrEmpty(SerialEntry);
                    }
                    else
                        return ListItems.Sum(c => c.QuantitySelected) < Quantity && !string.IsNullOrEmpty(SerialEntry);
                }
            }
        }

        #endregion

        /// <summary>
        /// Constructor used when just getting the object model only
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="repo"></param>
        /// <param name="errorHandler"></param>
        public SerialRequiredBaseVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
        }

        /// <summary>
        /// Constructor to Setup View Model.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="repo"></param>
        /// <param name="errorHandler"></param>
        /// <param name="args"></param>
        public SerialRequiredBaseVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler, SerialsRequiredArgs args)
            : base(ds, repo, errorHandler)
        {
            // Each assignment goes through its setter and raises change notifications. If any step
            // throws, the remaining steps are skipped and the exception goes to the error handler
            // resolved from the container, so the commands and the collection handler may be left
            // unset.
            try
            {
                Quantity = args.Quantity;
                Callback = args.Callback;
                StockQuantityRecord = args.StockQuantityRecord;
                ValidateList = args.ValidateList;
                ValidateItemFunction = args.ValidateItemFunction;
                ValidateItemsFunction = args.ValidateItemsFunction;
                Action = args.ActionRequired;
                GoodsType = args.GoodsType;
                TraceableType = args.TType;

                // Starts empty, so new rows get an empty attribute list unless a subclass fills
                // this.
                ProductGroupBatchAttributes = new List<ProductGroupBatchAttribute>();

                // Any add or remove in ListItems refreshes the status text and the command states.
                ListItems.CollectionChanged += ListItems_CollectionChanged;
                // The command parameter is cast to bool? and used as the automatic flag;
                // HandleScan passes true when a serial count becomes full.
                CompleteSelectionCommand = new RelayCommand(async (automatic) => await OnCompleteSelection((bool?)automatic), (manual) => CanCompleteSelection, this);
                // The parameter is the quantity to select for a matched batch row; null means add
                // one.
                AddSerialCommand = new RelayCommand(async (quantity) => { await OnAddSerial((decimal?)quantity); }, (barcode) => CanAddSerial, this);

                if (StockQuantityRecord.StockItem.IsBatchWeightsEnabled == true)
                {
                    IsShowBatchWeightEntry = true;
                }
                else
                {
                    IsShowBatchWeightEntry = false;
                }

            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// If the list of serials has changed, change <see cref="SerialStatus"/>, <see cref="FullyPopulated"/> and <see cref="CanCompleteSelection"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifySerialsChanged();
        }

        /// <summary>
        /// Virtual so subclasses can raise more properties. ShowSequentialSerialHandler is raised
        /// by a string name because no member of that name is declared in this class.
        /// </summary>
        protected virtual void NotifySerialsChanged()
        {
            OnPropertyChanged(nameof(SerialStatus));
            OnPropertyChanged(nameof(CanCompleteSelection));
            OnPropertyChanged(nameof(CanAddSerial));
            OnPropertyChanged("ShowSequentialSerialHandler");
        }

        /// <summary>
        /// Is this the batch quantity changing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Subscribed only for batch rows, by ValidateItem. A quantity edit marks the row
            // unvalidated and checks it again, and the new task replaces the old one in
            // ValidationTasks so that completion waits on the newest check.
            if (e.PropertyName == nameof(TraceableItem.QuantitySelected))
            {
                NotifySerialsChanged();
                TraceableItem item = (sender as TraceableItem);
                item.Validated = false;
                ValidateItem(item);
            }
        }

        /// <summary>
        /// Load the list
        /// </summary>
        protected override async Task<IEnumerable<TraceableItem>> LoadDataInternal()
        {
            // Only the stock item's auto-set flag is copied. The returned list is ListItems
            // itself, so a load shows the rows already collected and fetches nothing.
            if (StockQuantityRecord.StockItem?.AutoSetPickQuantityToReqQty ??
                false)
            {
                AutoSetPickQuantityToRequiredQuantity = StockQuantityRecord.StockItem?.AutoSetPickQuantityToReqQty ?? false;
            }

            return ListItems;
        }

        /// <summary>
        /// Method Invoked when the <see cref="AddSerialCommand"/> is invoked 
        /// </summary>
        protected async Task OnAddSerial(decimal? quantity)
        {
            string[] results = null;
            // Text containing CR LF is split on CR LF, and any other text on bare CR, with empty
            // pieces dropped. For example, "A", CR LF, "B" gives two entries.
            if (SerialEntry.Contains("\r\n"))
                results = SerialEntry.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            else
                results = SerialEntry.Split(new string[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);

            // Only serial entries with several lines take the bulk path. A batch entry, or a
            // single line, is handled as one entry using the whole SerialEntry text.
            if (TraceableType == TraceableType.SerialNoRequired && results.Count() > 1)
            {
                await AddSerials(results);
            }
            else
            {
                TraceableItem match = null;

                // Issue matches only rows with this IdentificationNo and no AlternateReference.
                // Return and both stocktake kinds accept either field. Any other goods type leaves
                // match null, so a new row is always built.
                if (this.GoodsType == StockQuantityRecord.GoodsTypes.Issue)
                {
                    match = ListItems.FirstOrDefault(c => c.IdentificationNo == SerialEntry && string.IsNullOrEmpty(c.AlternateReference));
                }
                if (this.GoodsType == StockQuantityRecord.GoodsTypes.Return ||
                   this.GoodsType == StockQuantityRecord.GoodsTypes.Stocktake ||
                    this.GoodsType == StockQuantityRecord.GoodsTypes.StocktakeCycleCount)
                {
                    match = ListItems.FirstOrDefault(c => c.IdentificationNo == SerialEntry || c.AlternateReference == SerialEntry);
                }

                // The blank check comes after the lookup. A blank entry alerts for serial or batch
                // types, raises no alert for any other type, and returns without touching a row or
                // clearing the entry.
                if (string.IsNullOrWhiteSpace(SerialEntry))
                {
                    if (TraceableType == TraceableType.SerialNoRequired)
                    {
                        RequestAlert("No Serial Number Entered", "No serial number has been entered for this item, please enter one to continue", "Ok", WMSoundPlayer.Sounds.Attention);
                    }
                    else if (TraceableType == TraceableType.BatchNoRequired)
                    {
                        RequestAlert("No Batch Number Entered", "No batch number has been entered for this item, please enter one to continue", "Ok", WMSoundPlayer.Sounds.Attention);
                    }
                    return;
                }


                if (match != null)
                {
                    SetSelectedItem(match);
                    // Batch rows accumulate. An explicit quantity replaces the selection;
                    // otherwise the selection goes up by one, e.g. 2 becomes 3. For a subscribed
                    // row the change triggers Item_PropertyChanged, which checks the row again.
                    if (TraceableType == TraceableType.BatchNoRequired)
                    {
                        match.Validated = false;
                        if (quantity.HasValue)
                            match.QuantitySelected = quantity.Value;
                        else
                            match.QuantitySelected++;
                    }
                    else
                    {
                        // A listed serial with nothing selected is picked by setting it to 1.
                        if (match.QuantitySelected == 0)
                        {
                            match.Validated = false;
                            match.QuantitySelected = 1;
                        }
                        else
                        if (match.QuantitySelected > 0 && match.StockItem.AllowDuplicateNumbers)
                        {
                            // A serial already selected becomes a second, separate row only when
                            // the stock item allows duplicate numbers; otherwise the user gets an
                            // error alert.
                            TraceableItem item = new TraceableItem()
                            {
                                IdentificationNo = SerialEntry,
                                QuantitySelected = 1,
                                TraceableTypeEnum = TraceableType,
                                StockQuantityRecord = StockQuantityRecord,
                                ShowAttributesOverride = false,
                                IsQuantitiesAndDatesPopulated = false
                            };
                            // Marks the stock record for selection from the current items list and
                            // as a stocktake before the duplicate row is validated.
                            item.StockQuantityRecord.SelectFromCurrentItemsList = true;
                            StockQuantityRecord.IsStocktake = true;
                            // Validation starts before the row joins ListItems, so its task is
                            // already in ValidationTasks when the collection change fires.
                            ValidateItem(item);
                            ListItems.Add(item);
                        }
                        else
                            RequestAlert("Invalid Selection", "This serial number has already been selected in this window - please check your items.", "OK", WMSoundPlayer.Sounds.Error);
                    }
                }
                else
                {
                    TraceableItem item = null;
                    if (GoodsType == StockQuantityRecord.GoodsTypes.Issue)
                    {
                        // New Issue rows show the batch attributes and receive a new list of the
                        // attribute entries.
                        item = new TraceableItem(ProductGroupBatchAttributes.ToList())
                        {
                            IdentificationNo = SerialEntry,
                            QuantitySelected = 1,
                            TraceableTypeEnum = TraceableType,
                            StockQuantityRecord = StockQuantityRecord,
                            ShowAttributesOverride = true,
                            IsQuantitiesAndDatesPopulated = false
                        };
                        ValidateItem(item);
                        ListItems.Add(item);
                    }
                    else if (this.ShowSerialList && this.GoodsType == StockQuantityRecord.GoodsTypes.Return)
                    {
                        // When the serial list is shown, a Return must pick one of the listed
                        // serials; an unknown entry is refused and no row is added.
                        RequestAlert("Invalid Selection", "This serial number does not exist in the list of items to select.", "OK", WMSoundPlayer.Sounds.Error);

                    }
                    else
                    {
                        // Every other case, including stocktakes and goods types with no matching
                        // rule, builds a new row the same way as for Issue.
                        item = new TraceableItem(ProductGroupBatchAttributes.ToList())
                        {
                            IdentificationNo = SerialEntry,
                            QuantitySelected = 1,
                            TraceableTypeEnum = TraceableType,
                            StockQuantityRecord = StockQuantityRecord,
                            ShowAttributesOverride = true,
                            IsQuantitiesAndDatesPopulated = false
                        };
                        ValidateItem(item);
                        ListItems.Add(item);
                    }
                }
            }
            // Cleared after every handled entry, including refusals and bulk adds, so the next
            // scan starts blank; the early return for a blank entry skips this.
            SerialEntry = "";
            // IsListEmpty is raised by a string name because it is not declared in this class.
            OnPropertyChanged("IsListEmpty");
        }

        /// <summary>
        /// Works in two passes. First each code is matched against existing rows and selected if it
        /// stood at 0. Then the unmatched codes become new rows, which are validated together and
        /// added only if they come back Validated.
        /// </summary>
        private async Task AddSerials(string[] results)
        {
            TraceableItem match = null;
            List<string> noMatch = new List<string>();
            // Uses the same goods-type matching rules as the single-entry path.
            foreach (string barcodeScanned in results)
            {
                if (GoodsType == StockQuantityRecord.GoodsTypes.Issue)
                {
                    match = ListItems.FirstOrDefault(c => c.IdentificationNo == barcodeScanned && string.IsNullOrEmpty(c.AlternateReference));
                }
                if (GoodsType == StockQuantityRecord.GoodsTypes.Return ||
                   GoodsType == StockQuantityRecord.GoodsTypes.Stocktake ||
                   GoodsType == StockQuantityRecord.GoodsTypes.StocktakeCycleCount)
                {
                    match = ListItems.FirstOrDefault(c => c.IdentificationNo == barcodeScanned || c.AlternateReference == barcodeScanned);
                }

                if (match != null)
                {
                    SetSelectedItem(match);
                    // Rows already selected are left as they are, so scanning a selected serial
                    // again in bulk raises no alert.
                    if (match.QuantitySelected == 0)
                    {
                        match.Validated = false;
                        match.QuantitySelected = 1;
                    }
                }
                else
                    noMatch.Add(barcodeScanned);
            }

            if (noMatch.Count > 0)
            {
                List<TraceableItem> newSerialsAdded = new List<TraceableItem>();
                foreach (var barcodeScanned in noMatch)
                {
                    TraceableItem item = null;
                    // New Issue rows carry the batch attributes. Other new rows use the
                    // parameterless constructor and hide attributes, unlike in the single-entry
                    // path.
                    if (GoodsType == StockQuantityRecord.GoodsTypes.Issue)
                    {
                        item = new TraceableItem(ProductGroupBatchAttributes.ToList())
                        {
                            IdentificationNo = barcodeScanned,
                            QuantitySelected = 1,
                            TraceableTypeEnum = TraceableType,
                            StockQuantityRecord = StockQuantityRecord,
                            ShowAttributesOverride = true,
                            IsQuantitiesAndDatesPopulated = false
                        };
                        newSerialsAdded.Add(item);

                    }
                    else if (ShowSerialList && GoodsType == StockQuantityRecord.GoodsTypes.Return)
                    {
                        // One alert per unknown code, each naming the code that was refused.
                        RequestAlert("Invalid Selection", $"Serial number '{barcodeScanned}' does not exist in the list of items to select.", "OK", WMSoundPlayer.Sounds.Error);
                    }
                    else
                    {
                        item = new TraceableItem()
                        {
                            IdentificationNo = barcodeScanned,
                            QuantitySelected = 1,
                            TraceableTypeEnum = TraceableType,
                            StockQuantityRecord = StockQuantityRecord,
                            ShowAttributesOverride = false,
                            IsQuantitiesAndDatesPopulated = false
                        };
                        newSerialsAdded.Add(item);
                    }
                }
                // All new rows are checked by one call; when the list validator rejects them, none
                // of them ends up Validated.
                await this.ValidateItems(newSerialsAdded);

                // Only rows marked Validated reach ListItems.
                foreach (var w in newSerialsAdded.Where(w => w.Validated))
                {
                    ListItems.Add(w);
                }
            }
        }

        /// <summary>
        /// Validate If item is valid and if so set it to Validated == true
        /// </summary>
        /// <param name="match"></param>
        protected void ValidateItem(TraceableItem match)
        {
            // Starts a check, records it in ValidationTasks and returns before the check finishes;
            // callers add the row to the list right after.
            try
            {
                Task<TraceableItem> validationTask = null;
                // A row that is already validated, or any row when no validator was supplied,
                // counts as valid at once and gets a completed task.
                if (!match.Validated && ValidateItemFunction != null)
                {
                    // The continuation runs on a thread-pool thread; list and quantity changes on
                    // failure are passed to the UI thread.
                    validationTask = ValidateItemFunction(match).ContinueWith(c =>
                    {
                        // On failure, a row selecting more than its stock is cut back to
                        // QuantityInStock and stays unvalidated, e.g. 5 selected with 3 in stock
                        // becomes 3; a row within its stock is removed. For a batch row the cut
                        // re-enters Item_PropertyChanged and starts a new check.
                        if (c.Result == false)
                        {
                            if (match.QuantitySelected > match.QuantityInStock)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    match.QuantitySelected = match.QuantityInStock;
                                    match.Validated = c.Result;
                                });
                            }
                            else
                                Device.BeginInvokeOnMainThread(() => RemoveCommand.Execute(match));
                        }
                        else
                        {
                            // On success Validated is set directly, from the continuation's
                            // thread.
                            match.Validated = c.Result;
                        }
                        // The task's result is the row itself, so the tasks passed to Callback
                        // yield the rows.
                        return match;
                    });
                }
                else
                {
                    match.Validated = true;
                    validationTask = Task.FromResult(match);
                }

                // A newer check for the same row replaces the older task, so completion waits only
                // for the latest one.
                if (ValidationTasks.ContainsKey(match))
                {
                    ValidationTasks[match] = validationTask;
                }
                else
                {
                    ValidationTasks.Add(match, validationTask);
                }

                // Only batch rows re-validate when their quantity changes. Detaching first keeps
                // exactly one handler attached however often the row is validated.
                if (TraceableType == TraceableType.BatchNoRequired)
                {
                    match.PropertyChanged -= Item_PropertyChanged;
                    match.PropertyChanged += Item_PropertyChanged;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Validate If item is valid and if so set it to Validated == true
        /// </summary>
        /// <param name="matches"></param>
        protected async Task ValidateItems(List<TraceableItem> matches)
        {
            // The check is on the list function, which is the one invoked.
            if (matches.Any(a => a.Validated == false) && ValidateItemsFunction != null)
            {
                // When the list validator rejects, every row is passed to RemoveCommand and given
                // a completed task. When it accepts, each row is marked Validated and given a
                // completed task.
                await ValidateItemsFunction(matches).ContinueWith(c =>
                {
                    if (c.Result == false)
                    {
                        foreach (TraceableItem match in matches)
                        {
                            RemoveCommand.Execute(match);
                            if (ValidationTasks.ContainsKey(match))
                            {
                                ValidationTasks[match] = Task.FromResult(match);
                            }
                            else
                            {
                                ValidationTasks.Add(match, Task.FromResult(match));
                            }
                        }

                    }
                    else
                    {
                        foreach (TraceableItem match in matches)
                        {
                            match.Validated = c.Result;
                            ValidationTasks.Add(match, Task.FromResult(match));
                        }

                    }
                });
            }
            else
            {
                // With no unvalidated row, or no list validator, every row is marked valid and
                // given a completed task.
                foreach (TraceableItem match in matches)
                {
                    match.Validated = true;
                    ValidationTasks.Add(match, Task.FromResult(match));
                }
            }

            // Batch rows get the same single quantity-change handler as in ValidateItem.
            foreach (TraceableItem match in matches)
            {
                if (TraceableType == TraceableType.BatchNoRequired)
                {
                    match.PropertyChanged -= Item_PropertyChanged;
                    match.PropertyChanged += Item_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Called if reason item is popped without exiting
        /// </summary>
        public void OnClose()
        {
            // Unless completion already ran, the callback gets null in place of tasks, so the
            // caller receives no selection.
            if (!SerialCollectionSuccess)
                Callback?.Invoke(null, ShowExistingSerials);
        }

        /// <summary>
        /// Method Invoked when the <see cref="CompleteSelectionCommand"/> is invoked, Validates that there is a full serial selection and runs any validation
        /// </summary>
        private async Task OnCompleteSelection(bool? automatic)
        {
            try
            {
                if (CanCompleteSelection)
                {
                    // Rows left at zero drop their tasks, so they are neither waited on nor passed
                    // to the callback; the rows themselves stay in ListItems.
                    foreach (TraceableItem item in ListItems.Where(w => w.QuantitySelected == 0).ToList())
                    {
                        ValidationTasks.Remove(item);
                    }

                    ValidateList?.Invoke(ListItems, ShowExistingSerials);

                    // Set before the wait, so a close during the wait does not also invoke the
                    // callback with null.
                    SerialCollectionSuccess = true;
                    TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
                    await LoadAction(() =>
                    {
                        try
                        {
                            // Task.WaitAll blocks inside LoadAction, which runs with the caption
                            // "Validating Serials", until every stored check finishes.
                            // TrySetResult in the finally block releases the await below even when
                            // a check fails.
                            var tasks = ValidationTasks.Values.ToArray();
                            Task.WaitAll(tasks);
                        }
                        catch { throw; }
                        finally
                        {
                            tcs.TrySetResult(true);
                        }
                        return Task.Delay(0);
                    }, "Validating Serials");
                    await tcs.Task;

                    // A manual completion always closes. An automatic one closes only when the
                    // selected total equals the requirement, e.g. 3 of 3 closes but 2 of 3 stays
                    // open.
                    if (!(automatic ?? false) || FullyPopulated)
                    {
                        await PopModalAsync();
                        // The callback runs after the modal is popped, with the same task objects
                        // that were waited on.
                        Callback?.Invoke(ValidationTasks.Values, ShowExistingSerials);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Handle a Scan, rfid/barcode/nfc
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public async Task HandleScan(Barcode barcode)
        {
            try
            {
                // Stock item and location barcodes are refused by throwing; the exception lands in
                // the handler below and the success sound is skipped.
                switch (barcode.Type)
                {
                    case BarcodeType.StockItem:
                        throw new Exception("You have scanned a Stock Item barcode, please re-scan the batch/serial number of the last item.");
                    case BarcodeType.Location:
                        throw new Exception("You have scanned a Location barcode, please re-scan the batch/serial number of the last item.");
                }

                // The scanned value goes through SerialEntry, so it follows the same path as typed
                // text.
                SerialEntry = barcode.Value;
                if (AutoSetPickQuantityToRequiredQuantity)
                {
                    // With the auto-set flag, the required Quantity is passed as the amount, so a
                    // matched batch row has its selection set to the full requirement.
                    AddSerialCommand.Execute(Quantity);
                }
                else
                {
                    AddSerialCommand.Execute(null);
                }

                // Serial scans complete the modal on their own once the count is full; batch scans
                // never complete it automatically.
                if (TraceableType != TraceableType.BatchNoRequired && FullyPopulated)
                    CompleteSelectionCommand.Execute(true);

                WMSoundPlayer.PlaySound(WMSoundPlayer.Sounds.Success);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Command to add the current serial value to the selected serials
        /// </summary>
        public Command AddSerialCommand
        {
            get => _addSerialCommand;
            private set
            {
                if (Equals(_addSerialCommand, value))
                    return;
                _addSerialCommand = value;
                OnPropertyChanged(nameof(AddSerialCommand));
            }
        }

        // method to itemSelected command
        public override ICommand ItemSelectedCommand
        {
            // Each read returns a new command that does nothing, so selecting a row in the list
            // has no effect.
            get
            {
                return new Command(() =>
                {
                });
            }
        }

        /// <summary>
        /// Command to validate the currently selected serials and invoke the callback to continue
        /// </summary>
        public Command CompleteSelectionCommand
        {
            get => _completeSelectionCommand;
            private set
            {
                if (Equals(_completeSelectionCommand, value))
                    return;
                _completeSelectionCommand = value;
                OnPropertyChanged(nameof(CompleteSelectionCommand));
            }
        }

        /// <summary>
        /// Command to remove an existing serial
        /// </summary>
        public Command RemoveCommand => new Command<TraceableItem>((item) =>
        {
            // Removing the row from the list is left to the subclass. The row's task is then
            // dropped, so completion neither waits for it nor reports it. Each read of
            // RemoveCommand builds a new command object.
            RemoveItem(item);

            if (item != null && ValidationTasks != null && ValidationTasks.ContainsKey(item))
            {
                ValidationTasks.Remove(item);
            }
        });

        /// <summary>
        /// Called from RemoveCommand, including when a single-row check fails within stock and when
        /// the list validator rejects a group.
        /// </summary>
        internal abstract void RemoveItem(TraceableItem item);

        /// <summary>
        /// Required total from the args; zero until the constructor sets it.
        /// </summary>
        private decimal _quantity;
        /// <summary>
        /// Starts empty, so OnAddSerial can call Contains and Split before anything has been typed.
        /// </summary>
        private string _serialEntry = "";
        private bool _autoSetPickQuantityToRequiredQuantity;

        #region Serial Number Requirement Fields

        /// <summary>
        /// Function to call back if a bool, if true & both callback methods are populated
        /// </summary>
        private Action<IEnumerable<Task<TraceableItem>>, bool> _callback;

        /// <summary>
        /// Function to call if needing to check a complete list of items
        /// </summary>
        private Action<IEnumerable<TraceableItem>, bool> _validateList;

        /// <summary>
        /// Function to call on every change, for async adding, checking if in database and set the first and repeat validated
        /// </summary>
        private Func<TraceableItem, Task<bool>> _validateItemFunction;

        /// <summary>
        /// Function to call if needing to check a complete list of items
        /// </summary>
        private Func<List<TraceableItem>, Task<bool>> _validateItemsFunction;

        /// <summary>
        /// Action, Requisition or Stocktake, enum
        /// </summary>
        private SerialsRequiredArgs.Action _action;

        /// <summary>
        /// Goods Type, In or Out
        /// </summary>
        private StockQuantityRecord.GoodsTypes _goodsType;

        /// <summary>
        /// Serial Or Batch Number Field
        /// </summary>
        private TraceableType _tType;

        /// <summary>
        /// Available quantity for the Stock Item
        /// </summary>
        private StockQuantityRecord _stockQuantityRecord;

        /// <summary>
        /// Does the callback have data
        /// </summary>
        private bool _serialCollectionSuccess;

        /// <summary>
        /// List of product group batch attributes
        /// </summary>
        private IEnumerable<ProductGroupBatchAttribute> _productGroupBatchAttributes;
        private bool _isShowBatchWeightEntry;
        /// <summary>
        /// False unless a subclass sets ShowSerialList, so by default unknown Return entries are
        /// added as new rows.
        /// </summary>
        private bool _showSerialList = false;
        private Command _addSerialCommand;
        private Command _completeSelectionCommand;

        #endregion Serial Number Requirement Fields
    }
}
