/*
 * View model for choosing serial or batch items to cover a stock quantity selection, comparing the
 * selected total with the requested quantity and passing the chosen items back through a callback.
 * On load it takes the warehouse item level from the selection or looks it up in the local
 * repository. When stock was not found, it fetches unallocated serials through a helper. It then
 * hooks each item's events so totals and validity refresh as quantities change. Items are picked
 * by tapping, scanning a barcode or adding a new one in a modal page, and Submit closes two pages
 * before invoking the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using Obbezo.Xam.SM.DeviceFeatures;
using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views.Stock;

namespace Obbezo.Xam.SM.ViewModels
{
    internal class SerialSelectionVM : ListWithSearchVM<TraceableItem>
    {
        /// <summary>
        /// Its parameters match the constructor's arguments that follow the three service
        /// parameters.
        /// </summary>
        public delegate SerialSelectionVM Factory(StockQuantitySelection stockQuantitySelection, bool foundStock,
            StockQuantityHandler returnFunction, CaseAppointment apt = null);

        public StockQuantitySelection Selection;
        private StockQuantityHandler ReturnAction;


        public string TotalsText
        {
            get
            {
                string text = "Selected {0}/{1} Serials";
                // Example: selected quantities 1, 1 and 0 with SelectedQuantity 3 give "Selected
                // 2/3 Serials"; a null list counts as 0.
                return string.Format(text, SerialList?.Sum(c => c.QuantitySelected) ?? 0, Selection.SelectedQuantity);
            }
        }

        /// <summary>
        /// The add button has a width of 100 when new serials are allowed and collapses to 0
        /// otherwise.
        /// </summary>
        public int FABWidth => AllowNewSerials ? 100 : 0;

        public bool AllowNewSerials => FoundStock;

        public ICommand ScanCommand => new NoOverlapCommand(async () =>
        {
            try
            {
                var serial = await CameraScan.BarcodeRequested(_Navigation);

                // A scanned code matches an item case-insensitively. A match that can still be
                // increased gets one more unit. Otherwise the scan becomes the filter text, so the
                // list narrows to it.
                var item = ListItems.FirstOrDefault(c =>
                    String.Equals(c.IdentificationNo, serial, StringComparison.OrdinalIgnoreCase));

                if (item != null && item.IncreaseQuantityCommand.CanExecute(null))
                {
                    item.IncreaseQuantityCommand.Execute(null);
                }
                else
                {
                    FilterText = serial;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        });

        public ICommand SubmitCommand => new RelayCommand(async (nothing) =>
        {
            // Submit is refused only when serials fall short and SufficientSerial does not accept
            // the case; the user then gets an alert and an error sound.
            if (InsufficientSerials && !SufficientSerial())
            {
                RequestAlert("Insufficient Serials",
                    $"There are fewer serial numbers recorded ({ActualSerialCount}) than the required amount ({RequiredSerials}) to meet the demand of unallocated stock for your selection ({Selection.SelectedQuantity})");
                DevicesFeatures.SMSoundPlayer.PlaySound(DevicesFeatures.SMSoundPlayer.Sounds.Error);
            }
            else
            {
                // Two pages are popped before the callback runs, and only items with a nonzero
                // selected quantity are returned.
                await PopAsync(false);
                await PopAsync(false);
                ReturnAction?.Invoke(Selection, ListItems.Where(c => c.QuantitySelected > 0).ToList());
            }
        }, (nothing) => ValidSelection, this);

        public override string LoadingMessage => "Loading Serial Items";

        public SerialSelectionVM(IUnitOfWork oService, ILocalRepository repo, IErrorHandler errorHandler, StockQuantitySelection stockQuantitySelection, bool foundStock, StockQuantityHandler returnFunction, CaseAppointment apt = null) : base(oService, repo, errorHandler)
        {
            Selection = stockQuantitySelection;
            ReturnAction = returnFunction;
            IsBatch = Selection.StockItem.TraceableType == StockItem.ObbezoTraceableType.Batch;
            Appointment = apt;
            FoundStock = foundStock;
            WHItemLevel = Selection.WarehouseItemLevel;
        }

        /// <summary>
        /// Tapping toggles IsSelected only for non-batch items. The selected row is cleared in both
        /// cases.
        /// </summary>
        public override ICommand ItemSelectedCommand => new Command<TraceableItem>((TraceableItem item) =>
        {
            if (!IsBatch)
            {
                item.IsSelected = !item.IsSelected;
            }

            SelectedItem = null;
        });

        public ICommand AddNewSerialCommand => new Command(async () =>
        {
            // The modal page completes this source with the new item or null, and the command
            // waits here until it does.
            TaskCompletionSource<TraceableItem> tcs = new TaskCompletionSource<TraceableItem>();

            await PushModalAsync(new AddTraceableItem(WHItemLevel, tcs, Appointment));

            var item = await tcs.Task;

            if (item != null)
            {
                // The added entry records its selected quantity as its stock too. The reload that
                // follows rebuilds ListItems from SerialList.
                SerialList.Add(new WarehouseTraceableItem()
                {
                    IdentificationNo = item.IdentificationNo,
                    QuantityInStock = item.QuantitySelected,
                    QuantitySelected = item.QuantitySelected
                });

                await LoadData(true);
                
                // Adding to the list raises no change notification, so the dependent properties
                // are raised here.
                OnPropertyChanged(nameof(TotalsText));
                OnPropertyChanged(nameof(ActualSerialCount));
                OnPropertyChanged(nameof(InsufficientSerials));
                
            }
        });

        public WarehouseItemLevel WHItemLevel
        {
            get { return _whItemLevel; }
            set
            {
                if (Equals(_whItemLevel, value))
                    return;
                _whItemLevel = value;
                OnPropertyChanged(nameof(RequiredSerials));
                OnPropertyChanged(nameof(InsufficientSerials));
                OnPropertyChanged(nameof(WHItemLevel));
            }
        }

        /// <summary>
        /// Exact equality is required, so both under- and over-selection are invalid.
        /// </summary>
        public bool ValidSelection => (SerialList?.Sum(c => c.QuantitySelected) ?? 0) == Selection.SelectedQuantity;

        /// <summary>
        /// Example: allocated 5, two serials allocated for this case and SelectedQuantity 3 give 5
        /// - 2 + 3 = 6. A null item level gives 0, and found stock always gives 0.
        /// </summary>
        public decimal RequiredSerials
        {
            get
            {
                if (!FoundStock)
                {
                    return (WHItemLevel?.AllocatedQuantity -
                            SerialList.Where(s => s.IsAllocatedForThisCase).Count() + Selection.SelectedQuantity) ??
                           0;
                }

                return 0;
            }
        }

        /// <summary>
        /// Example: one item with 2 in stock and not allocated, plus one with 0 in stock but 1
        /// allocated for this case, gives 3.
        /// </summary>
        public decimal ActualSerialCount =>
            SerialList.Sum(c => c.QuantityInStock + (c.IsAllocatedForThisCase ? c.QuantityAllocated : 0));

        public bool InsufficientSerials => RequiredSerials > ActualSerialCount;

        /// <summary>
        /// Returns true only when RequiredSerials exceeds both the allocated and selected
        /// quantities and equals their sum. Because RequiredSerials subtracts the count of serials
        /// allocated for this case, equality means that count is zero. Example: allocated 4,
        /// selected 2, required 6 gives true.
        /// </summary>
        public bool SufficientSerial()
        {
            if (RequiredSerials > (WHItemLevel?.AllocatedQuantity ?? 0) &&
                RequiredSerials > Selection.SelectedQuantity)
            {
                if ((WHItemLevel?.AllocatedQuantity ?? 0) + (Selection.SelectedQuantity) == RequiredSerials)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsBatch
        {
            get { return _isBatch; }
            set
            {
                if (_isBatch == value)
                    return;
                _isBatch = value;
                // ItemSelectedCommand behaves differently for batches, and its getter builds a new
                // command on each read. Raising it makes bindings fetch the updated one.
                OnPropertyChanged(nameof(ItemSelectedCommand));

                OnPropertyChanged(nameof(IsBatch));
            }
        }

        private bool FoundStock
        {
            get { return _foundStock; }
            set
            {
                if (_foundStock == value)
                    return;
                _foundStock = value;
                // These derived properties all depend on FoundStock, so each is raised when it
                // changes.
                OnPropertyChanged(nameof(AllowNewSerials));
                OnPropertyChanged(nameof(FABWidth));
                OnPropertyChanged(nameof(RequiredSerials));
                OnPropertyChanged(nameof(InsufficientSerials));

                OnPropertyChanged(nameof(FoundStock));
            }
        }

        private CaseAppointment Appointment
        {
            get { return _appointment; }
            set
            {
                if (Equals(_appointment, value))
                    return;
                _appointment = value;
                OnPropertyChanged(nameof(Appointment));
            }
        }

        #region Loading

        private List<WarehouseTraceableItem> SerialList
        {
            get { return _serialList; }
            set
            {
                if (Equals(_serialList, value))
                    return;
                _serialList = value;
                // Replacing the list changes every total and check that reads it, so each one is
                // raised.
                OnPropertyChanged(nameof(TotalsText));
                OnPropertyChanged(nameof(ValidSelection));
                OnPropertyChanged(nameof(SubmitCommand));
                OnPropertyChanged(nameof(RequiredSerials));
                OnPropertyChanged(nameof(InsufficientSerials));
                OnPropertyChanged(nameof(ActualSerialCount));
                OnPropertyChanged(nameof(SerialList));
            }
        }

        protected override Task<IEnumerable<TraceableItem>> LoadDataInternal()
        {
            // The lookup runs only when the selection supplied no level. If it still finds none,
            // loading fails with the item's code.
            if (WHItemLevel == null)
            {
                WHItemLevel = LocalRepo.SingleOrDefault<WarehouseItemLevel>(c => c.StockItemID == Selection.StockItemID, true);
            }

            if (WHItemLevel == null)
                throw new Exception("Stock Item Warehouse Levels not found for Item " + Selection.StockItem.Code);

            // With found stock the list is not refetched, so entries added through
            // AddNewSerialCommand are kept.
            if (!FoundStock)
            {
                var helper = new TraceableStockAllocationHelper(LocalRepo);

                SerialList = helper.GetSerials(WHItemLevel, TraceableStockAllocationHelper.IncludeAllocatedEnum.UnallocatedOnly, Appointment?.CaseNumber);
            }

            foreach (var i in SerialList)
            {
                // Handlers are removed before being added so repeated loads over the same items do
                // not attach them twice.
                i.HandleOverSelectionEvent -= Item_HandleOverSelectionEvent;
                i.HandleOverSelectionEvent += Item_HandleOverSelectionEvent;

                i.PropertyChanged -= SerialSelectionVM_PropertyChanged;
                i.PropertyChanged += SerialSelectionVM_PropertyChanged;
            }

            // Items not allocated for this case come first, because false sorts before true, then
            // the rest by identification number.
            return Task.FromResult(SerialList.Cast<TraceableItem>().OrderBy( c => c.IsAllocatedForThisCase).ThenBy(c => c.IdentificationNo).ToList().AsEnumerable());
        }

        /// <summary>
        /// Asks the user through the "DisplayQuestion" message to confirm selecting beyond the
        /// recorded stock. The answer completes the source the item is waiting on. The text shows
        /// QuantitySelected + 1, the quantity being attempted.
        /// </summary>
        void Item_HandleOverSelectionEvent(object sender, TaskCompletionSource<bool> tcs)
        {
            var item = sender as WarehouseTraceableItem;

            FormsToolkit.MessagingService.Current.SendMessage("DisplayQuestion", new FormsToolkit.MessagingServiceQuestion()
            {
                Question =
                    $"You are attempting to select {item.QuantitySelected + 1} of batch {item.IdentificationNo}, when only {item.QuantityInStock} has been recorded. Please confirm that you have found the additional batch items.",
                Title = "Confirm found batch",
                Positive = "Yes",
                Negative = "No",
                OnCompleted = async (result) =>
                {
                    tcs.TrySetResult(result);
                }
            });
        }

        /// <summary>
        /// Relays item changes to the view-model properties that depend on them. Selection changes
        /// affect the totals and validity, and stock changes affect the serial count checks.
        /// </summary>
        private void SerialSelectionVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TraceableItem.QuantitySelected))
            {
                OnPropertyChanged(nameof(TotalsText));
                OnPropertyChanged(nameof(ValidSelection));
                OnPropertyChanged(nameof(SubmitCommand));
            }

            if (e.PropertyName == nameof(WarehouseTraceableItem.QuantityInStock))
            {
                OnPropertyChanged(nameof(ActualSerialCount));
                OnPropertyChanged(nameof(InsufficientSerials));
            }
        }

        #endregion

        /// <summary>
        /// Starts empty so sums and enumeration before the first load never hit null.
        /// </summary>
        private List<WarehouseTraceableItem> _serialList = new List<WarehouseTraceableItem>();
        private WarehouseItemLevel _whItemLevel;
        private bool _isBatch;
        private bool _foundStock;
        private CaseAppointment _appointment;
    }
}
