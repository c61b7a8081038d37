/*
 * Holds one stock line's selected quantity, its unit multiples and the traceable items (serials or
 * batches) recorded against it, and keeps the derived display and validation properties current
 * through property-change notifications. Quantity changes arrive through the increase, change and
 * decrease commands, which call EnsureSerials to either ask for more traceable items or generate
 * placeholder entries locally for auto-numbered goods-in stock. EnsureSerials, AmendSerials and
 * AssignSerials ask for input by sending a "SerialsRequired" message with a SerialsRequiredArgs
 * carrying validator delegates and a ProcessResult callback, then await a TaskCompletionSource
 * that the callback completes. Validated results come back through
 * AddValidatedSerialsToCollection, which merges them into TraceableItems and raises
 * QuantitySelected to the recorded total where needed. Subclasses supply the goods and function
 * types, the validation bin item, and optionally server validation and allocation rules.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using MvvmHelpers;
using Newtonsoft.Json;
using Obbezo.Xam.SFDC.Models.Classes;
using Obbezo.Xam.SFDC.Models.Coordinators;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Stock
{
    /// <summary>
    /// Used for Stock Records that are transfered across the network
    /// </summary>
    [DataContract]
    public abstract class StockQuantityRecord : BaseViewModel, IStockQuantityRecord
    {
        #region Useful Stuff

        /// <summary>
        /// StocktakeExistingStock and StocktakeGoodsIn make EnsureSerials prompt for serials even
        /// when RequiresSerialsOnAdd is false, and GoodsIn together with an auto-numbered stock
        /// item switches EnsureSerials to local placeholder generation.
        /// </summary>
        public enum GoodsTypes
        {
            GoodsIn,
            ExistingStock,
            StocktakeGoodsIn,
            StocktakeExistingStock,
            Issue,
            Return,
            Stocktake,
            StocktakeCycleCount
        }

        /// <summary>
        /// Subclasses report one of these through the abstract FunctionType property.
        /// </summary>
        public enum FunctionTypes
        {
            AddTransferItem,
            SOPDespatch,
            WorksOrderUnIssue,
            Other
        }

        /// <summary>
        /// Passed into every SerialsRequiredArgs built here through AllocatedSerialValidationType,
        /// which defaults to MustBeAllocated.
        /// </summary>
        public enum AllocatedSerialValidationTypes
        {
            MustBeAllocated,
            MustBeFree
        }

        #endregion

        string sellingUnitName;
        /// <summary>
        /// Both multiples start at 1, so StockUnitQuantitySelected equals QuantitySelected until
        /// they are set, and InvalidSerials compares raw totals.
        /// </summary>
        decimal stockUnitMultiple = 1;
        decimal baseUnitMultiple = 1;
        private decimal quantity;
        private string buyingUnitName;
        private StockItem stockItem;

        /// <summary>
        /// Starts as an empty collection because many members sum over it without a null check, so
        /// it must stay non-null.
        /// </summary>
        protected ObservableCollection<TraceableItem> _TraceableItems = new ObservableCollection<TraceableItem>();

        #region Constructor

        /// <summary>
        /// The record listens to its own PropertyChanged event so that derived properties
        /// overridden in subclasses are re-announced whenever their inputs change.
        /// </summary>
        public StockQuantityRecord()
        {
            PropertyChanged += StockQuantityRecord_PropertyChanged;
        }

        /// <summary>
        /// Only QuantitySelected triggers a re-raise, so an override of CanIncreaseQuantity that
        /// depends on other values will not refresh bound controls when those values change.
        /// </summary>
        private void StockQuantityRecord_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(QuantitySelected))
            {
                //Dervived properties which rely on QuantitySelected
                OnPropertyChanged(nameof(CanIncreaseQuantity));
            }
        }

        #endregion

        #region Data Transfer Properties

        /// <summary>
        /// Drives the serial prompt and auto-generation branches in EnsureSerials and is forwarded
        /// to the serial entry message, except in AssignSerials, which always sends GoodsIn.
        /// </summary>
        public abstract GoodsTypes GoodsType { get; set; }

        /// <summary>
        /// The type of records that this object is intended to cover
        /// </summary>
        public abstract FunctionTypes FunctionType { get; set; }

        /// <summary>
        /// Defines whether this stock record must use free serials or allocated serials
        /// </summary>
        public virtual AllocatedSerialValidationTypes AllocatedSerialValidationType => AllocatedSerialValidationTypes.MustBeAllocated;



        /// <summary>
        /// Whether we can increase the quantity as to whether the max allocated value has already been reached
        /// </summary>
        public virtual bool CanIncreaseQuantity => true;

        /// <summary>
        /// Set only for the duration of the increment in IncreaseQuantityCommand so that
        /// ChangeQuantityCommand ignores the change the increase command itself made; it is cleared
        /// again before EnsureSerials is awaited.
        /// </summary>
        private bool valueUpdatingViaCommand = false;
        private RelayCommand _increaseQuantity;
        /// <summary>
        /// Created on first read and then reused, so its can-execute check stays bound to
        /// CanIncreaseQuantity for the record's lifetime.
        /// </summary>
        public ICommand IncreaseQuantityCommand
        {
            get
            {
                if (_increaseQuantity == null)
                    _increaseQuantity = new RelayCommand(async item =>
                    {
                        //Increase the selected quantity
                        valueUpdatingViaCommand = true;
                        // This raises QuantitySelected's change notification, which can run
                        // ChangeQuantityCommand logic elsewhere, hence the flag around it.
                        QuantitySelected++;
                        valueUpdatingViaCommand = false;

                        //Ensure that serials available for this item are requested if required
                        if (StockItem != null)
                        {
                            // EnsureSerials reads StockItem without a null check, so the call is
                            // guarded here; with the default Add action it asks for serials only
                            // if the new quantity exceeds the recorded total.
                            await EnsureSerials();
                        }
                    }, canIncreaseQuantity => CanIncreaseQuantity, this);

                return _increaseQuantity;
            }
        }

        private RelayCommand _changeQuantity;
        /// <summary>
        /// Intended for quantity edits that do not come from the increase command; it asks for
        /// serials only for traceable items whose recorded total differs from QuantitySelected.
        /// </summary>
        public ICommand ChangeQuantityCommand
        {
            get
            {
                if (_changeQuantity == null)
                    _changeQuantity = new RelayCommand(async () =>
                    {
                        // The flag check skips the increment made by IncreaseQuantityCommand,
                        // which does its own EnsureSerials call afterwards.
                        if (IsTraceable && !valueUpdatingViaCommand)
                        {
                            // A mismatch in either direction passes this check, but EnsureSerials
                            // itself only prompts when QuantitySelected is larger than the
                            // recorded total.
                            if (TraceableItems.Sum(c => c.QuantitySelected) != QuantitySelected)
                            {
                                await EnsureSerials(SerialsRequiredArgs.Action.Add);
                            }
                        }
                    }, () => CanIncreaseQuantity, this);

                return _changeQuantity;
            }
        }

        private RelayCommand _decreaseQuantity;
        /// <summary>
        /// Unlike the increase command, this does not set valueUpdatingViaCommand, and its
        /// can-execute check is the overridable CanDecreaseQuantity.
        /// </summary>
        public ICommand DecreaseQuantityCommand
        {
            get
            {
                if (_decreaseQuantity == null)
                    _decreaseQuantity = new RelayCommand(async () =>
                    {
                        // No lower bound is applied here; staying at or above zero relies on
                        // CanDecreaseQuantity.
                        QuantitySelected--;

                        if (StockItem != null)
                        {
                            // After a decrease the recorded total is usually at least the
                            // quantity, so EnsureSerials mostly takes its local branch, which for
                            // auto-numbered goods-in stock trims the generated placeholders.
                            await EnsureSerials();
                        }
                    }, CanDecreaseQuantity, this);

                return _decreaseQuantity;
            }
        }

        /// <summary>
        /// Resets the quantity to zero and the collection of Traceable Items
        /// </summary>
        public void ClearSelected()
        {
            // The collection is emptied before the quantity is zeroed so that the notifications
            // raised by the QuantitySelected setter already see the empty list, giving a
            // SerialStatus of "0/0".
            TraceableItems.Clear();
            QuantitySelected = 0;
        }

        /// <summary>
        /// Computed on each read and has no setter; a missing StockItem gives 0, which
        /// StockItemSelected treats as no selection.
        /// </summary>
        [DataMember]
        [JsonProperty("sid")]
        public long StockItemID => StockItem?.ItemID ?? 0;

        [DataMember]
        [JsonProperty("si")]
        public StockItem StockItem
        {
            get => stockItem;
            set
            {
                // The early return stops repeated assignments of the same item from raising the
                // whole set of notifications below.
                if (Equals(stockItem, value)) return;

                //Only used when creating new items
                stockItem = value;

                // Every property derived from StockItem is re-announced here, so a new derived
                // property that reads StockItem needs a matching line in this list.
                OnPropertyChanged(nameof(StockItemID));
                OnPropertyChanged(nameof(StockItemSelected));
                OnPropertyChanged(nameof(InvalidSerials));
                OnPropertyChanged(nameof(InvalidSerialsForSOPDespatch));
                OnPropertyChanged(nameof(SerialList));
                OnPropertyChanged(nameof(SerialListFull));
                OnPropertyChanged(nameof(IsTraceable));
                OnPropertyChanged(nameof(AllowAttributeInputFromStockItem));
                OnPropertyChanged(nameof(RequiresSerialsOnAdd));
                OnPropertyChanged(nameof(StockItem));
            }
        }

        /// <inheritdoc />
        public bool StockItemSelected => StockItemID > 0;

        /// <inheritdoc />
        [DataMember]
        [JsonProperty("serial", NullValueHandling = NullValueHandling.Ignore)]
        public ObservableCollection<TraceableItem> TraceableItems
        {
            get => _TraceableItems;
            set
            {
                // Replacing the collection re-announces the derived serial properties, but changes
                // made inside the collection do not; those rely on NotifySerialsChanged or the
                // explicit notifications in the methods below.
                if (Equals(TraceableItems, value)) return;

                _TraceableItems = value;

                OnPropertyChanged(nameof(InvalidSerials));
                OnPropertyChanged(nameof(InvalidSerialsForSOPDespatch));
                OnPropertyChanged(nameof(SerialStatus));
                OnPropertyChanged(nameof(SerialList));
                OnPropertyChanged(nameof(SerialListFull));
                OnPropertyChanged(nameof(TraceableItemsQuantitySelected));
                OnPropertyChanged(nameof(AllowAttributeInputFromStockItem));
                OnPropertyChanged(nameof(TraceableItems));
            }
        }

        /// <summary>
        /// Converts the selected quantity into stock units. For example, 2 selected with
        /// BaseUnitMultiple 12 and StockUnitMultiple 6 gives 24 / 6 = 4, rounded to five decimal
        /// places; a StockUnitMultiple of 0 makes the read throw DivideByZeroException.
        /// </summary>
        [DataMember]
        [JsonProperty("sqr")]
        public decimal StockUnitQuantitySelected => Math.Round(((QuantitySelected * BaseUnitMultiple) / StockUnitMultiple), 5);

        /// <summary>
        /// Virtual so subclasses can add limits, but overrides still need to raise these
        /// notifications, since the status, validity and stock-unit figures all depend on this
        /// value.
        /// </summary>
        [DataMember]
        [JsonProperty("qs")]
        public virtual decimal QuantitySelected
        {
            get => quantity;
            set
            {
                // Equals on decimals compares values, so 2 and 2.00 count as the same and raise
                // nothing.
                if (Equals(quantity, value)) return;

                quantity = value;

                OnPropertyChanged(nameof(StockUnitQuantitySelected));
                OnPropertyChanged(nameof(InvalidSerials));
                OnPropertyChanged(nameof(InvalidSerialsForSOPDespatch));
                OnPropertyChanged(nameof(SerialStatus));
                OnPropertyChanged(nameof(QuantitySelected));
            }
        }

        [DataMember]
        [JsonProperty("sun")]
        public string SellingUnitName
        {
            get => sellingUnitName;
            set
            {
                // Uses ordinal string comparison, so a change only in letter case still counts as
                // a change.
                if (string.Equals(sellingUnitName, value)) return;

                sellingUnitName = value;

                OnPropertyChanged(nameof(SellingUnitNameFormattedForDisplay));
                OnPropertyChanged(nameof(SellingUnitName));
            }
        }

        [DataMember]
        [JsonProperty("sum")]
        public decimal StockUnitMultiple
        {
            get => stockUnitMultiple;
            set
            {
                // A change here alters StockUnitQuantitySelected only, which is why only that
                // derived property is re-announced.
                if (Equals(stockUnitMultiple, value)) return;

                stockUnitMultiple = value;
                OnPropertyChanged(nameof(StockUnitQuantitySelected));
                OnPropertyChanged(nameof(StockUnitMultiple));
            }
        }

        [DataMember]
        [JsonProperty("bum")]
        public decimal BaseUnitMultiple
        {
            get => baseUnitMultiple;
            set
            {
                // BaseUnitMultiple is the divisor in both invalid-serial checks, so those are
                // re-announced as well as the stock-unit quantity.
                if (Equals(baseUnitMultiple, value)) return;

                baseUnitMultiple = value;
                OnPropertyChanged(nameof(StockUnitQuantitySelected));
                OnPropertyChanged(nameof(InvalidSerials));
                OnPropertyChanged(nameof(InvalidSerialsForSOPDespatch));
                OnPropertyChanged(nameof(BaseUnitMultiple));
            }
        }

        /// <summary>
        /// A unit named exactly "Each" is shown as blank; a null name stays null.
        /// </summary>
        public string SellingUnitNameFormattedForDisplay => SellingUnitName == "Each" ? "" : SellingUnitName;

        [DataMember]
        [JsonProperty("bun")]
        public string BuyingUnitName
        {
            get => buyingUnitName;
            set
            {
                if (string.Equals(buyingUnitName, value)) return;

                buyingUnitName = value;
                OnPropertyChanged(nameof(BuyingUnitNameFormattedForDisplay));
                OnPropertyChanged(nameof(IsBuyingUnitVisible));
                OnPropertyChanged(nameof(BuyingUnitName));
            }
        }

        public string BuyingUnitNameFormattedForDisplay => BuyingUnitName == "Each" ? "" : BuyingUnitName;

        /// <summary>
        /// Follows the formatted name, so "Each" hides the buying unit, while a null name is not
        /// equal to "" and counts as visible.
        /// </summary>
        public bool IsBuyingUnitVisible => BuyingUnitNameFormattedForDisplay != "";

        /// <summary>
        /// Forwarded to SerialsRequiredArgs in EnsureSerials and AssignSerials; AmendSerials always
        /// passes true instead.
        /// </summary>
        private bool showUnAssignedTraceables = true;


        public bool ShowUnAssignedTraceables
        {
            get => showUnAssignedTraceables;
            set
            {
                if (showUnAssignedTraceables == value) return;

                showUnAssignedTraceables = value;
                OnPropertyChanged(nameof(ShowUnAssignedTraceables));
            }
        }

        /// <summary>
        /// When true, EnsureSerials and AmendSerials replace their requested action with
        /// AssignTraceableNumber.
        /// </summary>
        private bool allowAssigningOfUnAssignedTraceables;
        public bool AllowAssigningOfUnAssignedTraceables
        {
            get => allowAssigningOfUnAssignedTraceables;
            set
            {
                if (allowAssigningOfUnAssignedTraceables == value) return;

                allowAssigningOfUnAssignedTraceables = value;
                OnPropertyChanged(nameof(AllowAssigningOfUnAssignedTraceables));
            }
        }

        /// <summary>
        /// Only read by AddValidatedSerialsToCollection when SelectFromCurrentItemsList is on,
        /// where it makes incoming items be appended before quantities are copied.
        /// </summary>
        private bool isStocktake = false;

        public bool IsStocktake
        {
            get => isStocktake;
            set
            {
                if (isStocktake == value) return;

                isStocktake = value;
                OnPropertyChanged(nameof(IsStocktake));
            }
        }

        private bool showCurrentStockQuantityFigure = true;
        /// <summary>
        /// This and the next two display flags are copied onto every SerialsRequiredArgs built here
        /// and are excluded from JSON.
        /// </summary>
        [JsonIgnore] //Do not transfer this back 
        public virtual bool ShowCurrentStockQuantityFigure
        {
            get => showCurrentStockQuantityFigure;
            set
            {
                if (showCurrentStockQuantityFigure == value) return;

                showCurrentStockQuantityFigure = value;
                OnPropertyChanged(nameof(ShowCurrentStockQuantityFigure));
            }
        }

        private bool showQuantityAllocatedFigure = true;
        [JsonIgnore] //Do not transfer this back 
        public virtual bool ShowQuantityAllocatedFigure
        {
            get => showQuantityAllocatedFigure;
            set
            {
                if (showQuantityAllocatedFigure == value) return;

                showQuantityAllocatedFigure = value;
                OnPropertyChanged(nameof(ShowQuantityAllocatedFigure));
            }
        }

        private bool showQuantityPickedFigure = true;
        [JsonIgnore] //Do not transfer this back 
        public virtual bool ShowQuantityPickedFigure
        {
            get => showQuantityPickedFigure;
            set
            {
                if (showQuantityPickedFigure == value) return;

                showQuantityPickedFigure = value;
                OnPropertyChanged(nameof(ShowQuantityPickedFigure));
            }
        }

        /// <summary>
        /// Changes both how the serial entry message is configured (the current items are sent as
        /// the selection list) and how AddValidatedSerialsToCollection applies the returned items.
        /// </summary>
        private bool selectFromCurrentItemsList;

        [JsonIgnore] //Do not transfer this back 
        public bool SelectFromCurrentItemsList
        {
            get => selectFromCurrentItemsList;
            set
            {
                if (selectFromCurrentItemsList == value) return;

                selectFromCurrentItemsList = value;
                OnPropertyChanged(nameof(SelectFromCurrentItemsList));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method used by Command to ensure that serials have been entered as required for this item.
        /// <see cref="SelectFromCurrentItemsList"/>
        /// </summary>
        /// <param name="action">The action that we're performing on serials.  Does not effect the quantity assigned.</param>
        /// <param name="ListEmptyMessageOverride">The message to show in the list when it's empty to the user</param>
        /// <returns></returns>
        public async Task<bool> EnsureSerials(SerialsRequiredArgs.Action action = SerialsRequiredArgs.Action.Add, string ListEmptyMessageOverride = "")
        {
            // The method's result is this source's task: true once returned items have been
            // processed, false when the user returns nothing or when no serial entry is needed.
            var taskCompletionSource = new TaskCompletionSource<bool>();

            // Passed out in SerialsRequiredArgs and called by whatever handles the message; until
            // it is called, the awaited task at the end of this method does not complete.
            void ProcessResult(IEnumerable<Task<TraceableItem>> items, bool includesExistingItems = false)
            {
                if (items != null)
                {
                    // The item validation tasks are waited on a pool thread so the UI thread is
                    // not blocked while they run.
                    Task.Run(() =>
                    {
                        var itemsArray = items.ToArray();
                        // Task.WaitAll throws an AggregateException if any validation task faults,
                        // and the caller then receives that exception.
                        Task.WaitAll(itemsArray);
                        // Only items marked Validated are kept; rejected entries are dropped
                        // silently.
                        var traceableItems = itemsArray.Select(c => c.Result).Where(c => c.Validated);
                        // The collection is bound to the UI, so the merge is queued onto the main
                        // thread; the true result below is set once the merge is queued, not once
                        // it has run.
                        Device.BeginInvokeOnMainThread(() => AddValidatedSerialsToCollection(traceableItems, includesExistingItems));
                        taskCompletionSource.TrySetResult(true);
                    }).ContinueWith(t => taskCompletionSource.TrySetException(t.Exception.InnerExceptions), TaskContinuationOptions.OnlyOnFaulted);
                }
                else
                {
                    // A null result from the handler means nothing was entered, which ends the
                    // call with false.
                    taskCompletionSource.TrySetResult(false);
                }
            }

            // Sums quantities rather than counting entries, so one batch of 5 counts the same as
            // five serials.
            var serialsQuantitySelected = TraceableItems.Sum(c => c.QuantitySelected);

            // Serials are requested only while fewer are recorded than the quantity selected.
            // StockItem must be non-null here, since it is read without a null check.
            if ((RequiresSerialsOnAdd && QuantitySelected > serialsQuantitySelected)
                || (StockItem.TraceableType != TraceableType.NonTraceable
                    && ((GoodsType == GoodsTypes.StocktakeExistingStock || GoodsType == GoodsTypes.StocktakeGoodsIn)
                        && StockItem.IsTraceable && QuantitySelected > serialsQuantitySelected)))
            {
                // For example, with RequiresSerialsOnAdd true, QuantitySelected 3 and one serial
                // recorded, the request carries quantity 3 and the existing items so the handler
                // can collect the remaining two.
                var args = new SerialsRequiredArgs(AllowAssigningOfUnAssignedTraceables ? SerialsRequiredArgs.Action.AssignTraceableNumber : action,
                    AllocatedSerialValidationType,
                    GoodsType,
                    StockItem.TraceableType,
                    this,
                    ValidationBinItem,
                    AllocationIDs,
                    QuantitySelected,
                    ServerValidateSerial,
                    ServerValidateMultipleSerials,
                    ClientValidateAddSerials,
                    ProcessResult,
                    TraceableItems,
                    ShowUnAssignedTraceables, ListEmptyMessageOverride)
                {
                    ShowCurrentStockQuantityFigure = ShowCurrentStockQuantityFigure,
                    ShowQuantityAllocatedFigure = ShowQuantityAllocatedFigure,
                    ShowQuantityPickedFigure = ShowQuantityPickedFigure
                };

                // When selecting from current items, the existing list is sent as the choice list
                // as well as the recorded items.
                if (SelectFromCurrentItemsList)
                {
                    args.SelectFromCurrentItemsList = SelectFromCurrentItemsList;
                    args.CurrentItems = TraceableItems;
                }

                // The call does not wait for the user; the await at the end of the method waits
                // for the ProcessResult callback instead.
                FormsToolkit.MessagingService.Current.SendMessage("SerialsRequired", args);
            }
            else
            {
                // Auto-generation applies only to auto-numbered stock on goods-in; for any other
                // case this branch just completes with false.
                if (StockItem.AutoGenerateNo && GoodsType == GoodsTypes.GoodsIn)
                {
                    // A batch is represented by a single "(Auto)" entry carrying the whole
                    // quantity, whereas other types get one numbered entry per unit.
                    if (StockItem.TraceableType == TraceableType.Batch)
                    {
                        //Remove any batches that are not auto generated
                        foreach (var item in TraceableItems.Where(n => !n.IdentificationNo.StartsWith("(Auto")).ToList())
                        {
                            // The StartsWith check keeps both "(Auto)" and numbered "(AutoN)"
                            // entries, so only manually entered batches are removed.
                            TraceableItems.Remove(item);
                        }

                        // If the placeholder already exists its quantity is updated in place, so
                        // repeated quantity changes never create a second "(Auto)" entry.
                        if (TraceableItems.Any(a => a.IdentificationNo == "(Auto)"))
                        {
                            TraceableItems.FirstOrDefault(d => d.IdentificationNo == "(Auto)").QuantitySelected = QuantitySelected;
                        }
                        else
                        {
                            // The new placeholder is linked back to this record and shows
                            // attributes, which AllowAttributeInputFromStockItem later reads
                            // through AttributesExist.
                            TraceableItems.Add(new TraceableItem(StockItem.ProductGroupBatchAttributes)
                            {
                                IdentificationNo = "(Auto)",
                                QuantitySelected = QuantitySelected,
                                TraceableTypeEnum = StockItem.TraceableType,
                                StockQuantityRecord = this,
                                ShowAttributesOverride = true
                            });
                        }
                    }
                    else if (TraceableItems.Count < QuantitySelected)
                    {
                        // Numbering continues from the current count. For example, with 2 entries
                        // and QuantitySelected 4, entries "(Auto3)" and "(Auto4)" are added, each
                        // with quantity 1.
                        for (int number = TraceableItems.Count + 1; number <= QuantitySelected; number++)
                        {
                            TraceableItems.Add(new TraceableItem(StockItem.ProductGroupBatchAttributes)
                            {
                                IdentificationNo = "(Auto" + number.ToString("0") + ")",
                                QuantitySelected = 1,
                                TraceableTypeEnum = StockItem.TraceableType,
                                StockQuantityRecord = this,
                                ShowAttributesOverride = true
                            });
                        }
                    }
                    else
                    {
                        // Entries are removed from the end down to index QuantitySelected. For
                        // example, 5 entries with QuantitySelected 3 removes indices 4 and 3,
                        // keeping the first three.
                        for (int index = TraceableItems.Count - 1; index >= QuantitySelected; index--)
                        {
                            TraceableItems.RemoveAt(index);
                        }
                    }

                    // Changes to entries inside the collection do not re-announce these derived
                    // properties on their own, so they are raised explicitly after the
                    // placeholders change.
                    OnPropertyChanged(nameof(SerialList));
                    OnPropertyChanged(nameof(SerialListFull));
                    OnPropertyChanged(nameof(TraceableItems));
                    OnPropertyChanged(nameof(SerialStatus));
                    OnPropertyChanged(nameof(AllowAttributeInputFromStockItem));
                }

                // The local branch never waits for the user, so the result is false whether or not
                // placeholders were changed.
                taskCompletionSource.TrySetResult(false);
            }

            return await taskCompletionSource.Task;
        }

        public async Task<bool> TryAddSerial(TraceableItem ti, bool serverValidate = true)
        {
            // Client-side checks run first with includesExistingRecords false, so
            // SerialsCoordinator.ValidateAddSerial always sees this item against the current
            // collection.
            ClientValidateAddSerials(new List<TraceableItem>() { ti }, false);

            //We have to turn batches into serial numbers for purpose of validation
            //We do this on both a reduction and increase
            if (ti.TraceableTypeEnum == TraceableType.Batch)
            {
                // A batch is matched to an existing entry by TraceableItemID when it has one,
                // otherwise by IdentificationNo, so a new batch without an ID can still merge with
                // a recorded one.
                var existingTi = (ti.TraceableItemID != 0 ? TraceableItems.FirstOrDefault(c => c.TraceableItemID == ti.TraceableItemID) : null)
                                 ?? TraceableItems.FirstOrDefault(c => c.IdentificationNo == ti.IdentificationNo);

                if (existingTi != null)
                {
                    // A repeated batch is validated on the combined quantity, for example 3
                    // existing plus 2 new gives 5. A rejected batch is not added, and the later
                    // per-item server validation is skipped.
                    if (!await ServerValidateSerial(new TraceableItem()
                    {
                        IdentificationNo = existingTi.IdentificationNo,
                        QuantitySelected = ti.QuantitySelected + existingTi.QuantitySelected,
                        TraceableTypeEnum = TraceableType.Batch
                    }))
                        return false;

                    // The combined check above stands in for the per-item server check, which
                    // would otherwise validate only the added quantity.
                    serverValidate = false;
                }
            }

            // The item is added through the same merge path used by the serial entry callbacks,
            // which also raises QuantitySelected when the recorded total exceeds it.
            if (!serverValidate || await ServerValidateSerial(ti))
            {
                AddValidatedSerialsToCollection(new List<TraceableItem>() { ti });
            }

            // Past the repeated batch check this returns true, even when server validation rejects
            // the item and nothing is added.
            return true;
        }

        /// <summary>
        /// An array of IDs that are intended to be used with either allocated or picked serials.
        /// </summary>
        public virtual IEnumerable<long> AllocationIDs => null;


        /// <summary>
        /// Reopens serial entry for changing already recorded items; IsForceSelection opens it even
        /// when the item needs no serials or nothing is selected or recorded.
        /// </summary>
        public async Task<bool> AmendSerials(bool IsForceSelection = false)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();

            // Entry opens when serials are required and there is either a quantity or at least one
            // recorded item, so a zero quantity with leftover serials can still be amended.
            if ((RequiresSerialsOnAdd && (QuantitySelected > 0 || TraceableItems?.Count > 0)) || IsForceSelection)
            {
                void ProcessResult(IEnumerable<Task<TraceableItem>> items, bool includesExistingSerials = false)
                {
                    if (items != null)
                        Task.Run(() =>
                        {
                            var itemsArray = items.ToArray();
                            Task.WaitAll(itemsArray);
                            var traceableItems = itemsArray.Select(c => c.Result).Where(c => c.Validated);
                            Device.BeginInvokeOnMainThread(() => AddValidatedSerialsToCollection(traceableItems, includesExistingSerials));
                            taskCompletionSource.TrySetResult(true);
                        }).ContinueWith(t => taskCompletionSource.TrySetException(t.Exception.InnerExceptions), TaskContinuationOptions.OnlyOnFaulted);
                    else
                    {
                        taskCompletionSource.TrySetResult(false);
                    }
                }

                // No multi-serial server validator or client validator is passed here, only the
                // single-item server validator, and unassigned traceables are always shown.
                var args = new SerialsRequiredArgs(AllowAssigningOfUnAssignedTraceables ? SerialsRequiredArgs.Action.AssignTraceableNumber : SerialsRequiredArgs.Action.Amend,
                    AllocatedSerialValidationType,
                    GoodsType,
                    StockItem.TraceableType,
                    this,
                    ValidationBinItem,
                    AllocationIDs,
                    QuantitySelected,
                    ServerValidateSerial,
                    null,
                    null,
                    ProcessResult,
                    TraceableItems,
                    true)
                {
                    ShowCurrentStockQuantityFigure = ShowCurrentStockQuantityFigure,
                    ShowQuantityAllocatedFigure = ShowQuantityAllocatedFigure,
                    ShowQuantityPickedFigure = ShowQuantityPickedFigure
                };

                if (SelectFromCurrentItemsList)
                {
                    args.SelectFromCurrentItemsList = SelectFromCurrentItemsList;
                    args.CurrentItems = TraceableItems;
                }

                // As in EnsureSerials, the awaited task completes only when the message handler
                // calls ProcessResult.
                FormsToolkit.MessagingService.Current.SendMessage("SerialsRequired", args);
                return await taskCompletionSource.Task;
            }

            // Without entry being needed, the call ends at once with false.
            taskCompletionSource.TrySetResult(false);
            return await taskCompletionSource.Task;
        }

        /// <summary>
        /// Used to give traceable numbers to a quantity; it always sends GoodsIn as the goods type
        /// and the AssignTraceableNumber action, whatever this record's own settings are.
        /// </summary>
        public async Task<bool> AssignSerials(string ListEmptyMessageOverride = "")
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();

            // Both the serial requirement and a non-zero quantity or recorded item must hold,
            // otherwise the method returns false without sending anything.
            if (RequiresSerialsOnAdd)
            {
                if (QuantitySelected > 0 || TraceableItems?.Count > 0)
                {
                    void ProcessResult(IEnumerable<Task<TraceableItem>> items, bool includesExistingItems = false)
                    {
                        if (items != null)
                        {
                            Task.Run(() =>
                            {
                                var itemsArray = items.ToArray();
                                Task.WaitAll(itemsArray);
                                var traceableItems = itemsArray.Select(c => c.Result).Where(c => c.Validated);
                                Device.BeginInvokeOnMainThread(() => AddValidatedSerialsToCollection(traceableItems, includesExistingItems));
                                taskCompletionSource.TrySetResult(true);
                            }).ContinueWith(t => taskCompletionSource.TrySetException(t.Exception.InnerExceptions), TaskContinuationOptions.OnlyOnFaulted);
                        }
                        else
                        {
                            taskCompletionSource.TrySetResult(false);
                        }
                    }

                    // Only the client validator is supplied; both server validators are null, so
                    // assigned numbers are not checked by ServerValidateSerial here.
                    var args = new SerialsRequiredArgs(SerialsRequiredArgs.Action.AssignTraceableNumber,
                        AllocatedSerialValidationType,
                        GoodsTypes.GoodsIn,
                        StockItem.TraceableType,
                        this,
                        ValidationBinItem,
                        AllocationIDs,
                        QuantitySelected,
                        null,
                        null,
                        ClientValidateAddSerials,
                        ProcessResult,
                        TraceableItems,
                        ShowUnAssignedTraceables, ListEmptyMessageOverride)
                    {
                        ShowCurrentStockQuantityFigure = ShowCurrentStockQuantityFigure,
                        ShowQuantityAllocatedFigure = ShowQuantityAllocatedFigure,
                        ShowQuantityPickedFigure = ShowQuantityPickedFigure
                    };

                    if (SelectFromCurrentItemsList)
                    {
                        args.SelectFromCurrentItemsList = SelectFromCurrentItemsList;
                        args.CurrentItems = TraceableItems;
                    }

                    FormsToolkit.MessagingService.Current.SendMessage("SerialsRequired", args);
                    return await taskCompletionSource.Task;

                }
            }

            // Reached when serials are not required or nothing is selected or recorded.
            taskCompletionSource.TrySetResult(false);
            return await taskCompletionSource.Task;
        }

        /// <summary>
        /// The quantity of the serials entered against the quantity selected
        /// </summary>
        public string SerialStatus => TraceableItems.Sum(c => c.QuantitySelected).ToString("0.#") + "/" +  QuantitySelected.ToString("0.#");

        /// <summary>
        /// A short list of the serials entered
        /// </summary>
        public string SerialList
        {
            get
            {
                // A record with no stock item shows "-" rather than an empty string, as does an
                // empty list below.
                if (StockItem == null) return "-";

                // Serial items list their numbers alone, while batches and other types add the
                // quantity in brackets.
                var serials = StockItem.TraceableType == TraceableType.Serial
                    ? TraceableItems.Select(c => c.IdentificationNo)
                    : TraceableItems.Select(c => $"{c.IdentificationNo} ({c.QuantitySelected})");

                // Long lists are cut to five lines with a trailing count. For example, 8 entries
                // give five lines followed by " + 3 more".
                if (serials.Count() > 5)
                    return string.Join(Environment.NewLine, serials.Take(5).ToArray()) + $"{Environment.NewLine} + {serials.Count() - 5} more";

                if (serials.Count() == 0) return "-";

                return string.Join(Environment.NewLine, serials.ToArray());
            }
        }

        /// <summary>
        /// The full list of the serials entered
        /// </summary>
        public string SerialListFull
        {
            get
            {
                if (StockItem == null) return "-";

                // Unlike SerialList this shows every entry and formats batch quantities with
                // "0.#", so 2.50 shows as 2.5.
                var serials = StockItem.TraceableType == TraceableType.Serial
                    ? TraceableItems.Select(c => c.IdentificationNo)
                    : TraceableItems.Select(c => $"{c.IdentificationNo} ({c.QuantitySelected.ToString("0.#")})");

                if (serials.Count() == 0) return "-";

                return string.Join(Environment.NewLine, serials.ToArray());
            }
        }

        /// <summary>
        /// Re-announced only when the whole collection is replaced, so changes inside the
        /// collection are not signalled through this property.
        /// </summary>
        public decimal TraceableItemsQuantitySelected => TraceableItems.Sum(c => c.QuantitySelected);

        /// <summary>
        /// Whether the Serials entered are correct values
        /// </summary>
        public bool InvalidSerials => StockItem != null && RequiresSerialsOnAdd ?
                                         ((QuantitySelected) != (TraceableItems.Sum(c => c.QuantitySelected) / BaseUnitMultiple)) : false;

        /// <summary>
        /// Whether the Serials entered are correct values
        /// </summary>
        public bool InvalidSerialsForSOPDespatch => StockItem != null && RequiresSerialsOnAdd ?
                                                        (QuantitySelected) != (TraceableItems.Sum(c => c.QuantitySelected) / BaseUnitMultiple) : false;

        /// <summary>
        /// Whether the stock item is traceable
        /// </summary>
        public bool IsTraceable => StockItem != null ? StockItem.IsTraceable : false;

        public virtual bool AllowAttributeInputFromStockItem
        {
            // Reads StockItem without a null check, so it needs a stock item to be set; it is true
            // only for auto-numbered items where at least one entry has attributes.
            get => StockItem.AutoGenerateNo ? TraceableItems.Any(a => a.AttributesExist) : false;
        }

        /// <summary>
        /// Adds validated serials to the collection
        /// </summary>
        /// <param name="items">The items to add</param>
        public void AddValidatedSerialsToCollection(IEnumerable<TraceableItem> items, bool includesExistingItems = false)
        {
            // A null list skips the merge, but the quantity sync at the end still runs.
            if (items != null)
            {
                // In the normal mode the incoming items are merged by SerialsCoordinator, and
                // includesExistingItems is passed through to it.
                if (!SelectFromCurrentItemsList)
                {
                    //Get new items from the list that are valid
                    SerialsCoordinator.MergeTraceableItemLists(TraceableItems, items, includesExistingItems);
                }
                else
                {
                    // In stocktake mode the items are appended without checking for duplicates,
                    // and because they are then in TraceableItems the loop below matches them as
                    // well.
                    if (IsStocktake)
                    {
                        //Add just the validate serials and don't do anything with the duplicates
                        foreach (var item in items)
                        {
                            TraceableItems.Add(item);
                        }
                    }

                    //Add just the serials that have been selected from the list
                    foreach (TraceableItem traceableItem in TraceableItems.Where(w => items.Select(s => s.IdentificationNo).Contains(w.IdentificationNo)))
                    {
                        // Each recorded entry whose IdentificationNo appears in the incoming items
                        // gets its quantity from the matching incoming item; entries not in the
                        // incoming list are left unchanged.
                        TraceableItem selectedSerial = null;

                        // An ID of 0 means the entry has no server ID, so only the fallback match
                        // by number and alternate reference is tried.
                        if (traceableItem.TraceableItemID != 0)
                        {
                            //Look at the ID if it has one
                            selectedSerial = items.FirstOrDefault(c => c.TraceableItemID == traceableItem.TraceableItemID);
                        }

                        if (selectedSerial == null)
                        {
                            //Look at the the alternative reference as well.  Use a batch ID if it has once
                            selectedSerial = items.FirstOrDefault(c => c.IdentificationNo == traceableItem.IdentificationNo
                                                                       && c.AlternateReference == traceableItem.AlternateReference);
                        }

                        // An entry that neither match finds keeps its quantity.
                        if (selectedSerial != null)
                            traceableItem.QuantitySelected = selectedSerial.QuantitySelected;
                    }

                }

                OnPropertyChanged(nameof(SerialList));
                OnPropertyChanged(nameof(SerialListFull));
                OnPropertyChanged(nameof(TraceableItems));
                OnPropertyChanged(nameof(SerialStatus));

            }

            // The backing field is read directly; it holds the same collection the TraceableItems
            // property returns.
            var serialCount = _TraceableItems.Sum(s => s.QuantitySelected);
            // The quantity is only ever raised here, not lowered, unless the item is catch-weight,
            // where it always follows the recorded total. For example, QuantitySelected 2 with
            // serials totalling 3 becomes 3; StockItem must be non-null at this point.
            if (QuantitySelected < serialCount || StockItem.IsEnableCatchWeight)
                QuantitySelected = serialCount;
        }

        /// <summary>
        /// Allows client side validation to occur on an item before sending it to the server for validation
        /// </summary>
        /// <param name="items">The items which we intend to validate</param>
        /// <param name="includesExistingRecords"></param>
        private void ClientValidateAddSerials(IEnumerable<TraceableItem> items, bool includesExistingRecords)
        {
            //If it's already an existing record, then it will already have been through this kind of validation
            if (!includesExistingRecords)
            {
                // New items are checked against the stock item and the items already recorded.
                SerialsCoordinator.ValidateAddSerial(StockItem, items, TraceableItems);
            }
        }

        /// <summary>
        /// Allows server side validation of a serial number on addition
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        protected virtual Task<bool> ServerValidateSerial(TraceableItem ti)
        {
            // The base record accepts every item; subclasses override this to ask the server, and
            // TryAddSerial and the serial entry messages rely on it.
            return Task.FromResult(true);
        }

        protected virtual Task<bool> ServerValidateMultipleSerials(List<TraceableItem> tis)
        {
            // Passed only by EnsureSerials; the base version accepts every list.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Whether this stock item currently requires serials to be entered before values can be increased
        /// </summary>
        [JsonIgnore]
        protected virtual bool RequiresSerialsOnAdd => StockItem?.IsTraceable ?? false;

        /// <summary>
        /// Notifies that the serials of this record have changed
        /// </summary>
        public virtual void NotifySerialsChanged()
        {
            // For callers that change entries inside TraceableItems in place, since such changes
            // do not raise these derived notifications by themselves.
            OnPropertyChanged(nameof(SerialList));
            OnPropertyChanged(nameof(SerialListFull));
            OnPropertyChanged(nameof(SerialStatus));
            OnPropertyChanged(nameof(QuantitySelected));
        }

        /// <summary>
        /// Used to validate a stock item before the commmand can be used to decrease it.
        /// Should not be called by a UI element.
        /// </summary>
        /// <returns></returns>
        protected virtual bool CanDecreaseQuantity()
        {
            // Used as the decrease command's can-execute check, so the command is only enabled
            // while the quantity is above zero.
            return QuantitySelected > 0;
        }

        /// <summary>
        /// Supplied by subclasses for the bin the serials are validated against.
        /// </summary>
        public abstract long ValidationBinItemID { get; }

        /// <summary>
        /// Passed into every SerialsRequiredArgs built here, so the serial entry handler validates
        /// against this bin.
        /// </summary>
        public abstract BinItem ValidationBinItem { get; }

        #endregion
    }
}
