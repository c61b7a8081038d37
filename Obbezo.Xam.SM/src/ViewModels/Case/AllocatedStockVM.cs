/*
 * Lists the stock allocated to a case's work appointment and lets the user add, use, leave or
 * receive that stock. LoadDataInternal reads the case's CaseAllocatedStock rows from the local
 * repository. FilterList narrows them by the two hide flags, and it runs again whenever either
 * flag changes. Adding stock goes from a choice dialog to a stock picker page, then GetStockToFind
 * or GetStockToAllocate, then a quantity page whose callback calls the unit of work and reloads
 * the list. Selecting a row either offers Use or Leave for Ready stock or opens the transfer for
 * InTransit stock, and two message subscriptions reload the list quietly when stock changes
 * elsewhere.
 */
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.Common.Models.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using Syncfusion.DataSource;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.DevicesFeatures;

namespace Obbezo.Xam.SM.ViewModels.Case
{
    public class AllocatedStockVM : ListWithSearchVM<CaseAllocatedStock>
    {
        /// <summary>
        /// Autofac can supply a delegate of this shape and fill the other constructor parameters
        /// from the container, so a caller passes only the appointment.
        /// </summary>
        public delegate AllocatedStockVM Factory(CaseAppointment app);
        /// <summary>
        /// Set once in the constructor and never null afterwards. It supplies the case number for
        /// labels, the SiSMCaseID for loading, and the appointment passed to every unit-of-work
        /// call.
        /// </summary>
        WorkAppointment Appointment { get; set; }

        /// <summary>
        /// USE and LEAVE serve as both the captions in the Stock Actions dialog and the values
        /// matched in ItemSelectedCommand and ProcessItemUsage, so changing the text changes both
        /// sides together.
        /// </summary>
        private const string USE = "Use";
        private const string LEAVE = "Leave on Vehicle";
        private const string RETURN = "Return to Base";

        /// <summary>
        /// Starts true, so rows already actioned are filtered out until the user turns this off.
        /// </summary>
        private bool hideActioned = true;
        public bool HideActioned
        {
            get { return hideActioned; }
            set
            {
                // Assigning the current value does nothing. A real change raises PropertyChanged,
                // and the handler wired in the constructor then reapplies the filter.
                if (hideActioned != value)
                {
                    hideActioned = value;
                    OnPropertyChanged("HideActioned");
                }
            }
        }

        private bool hideUnavailable = false;
        public bool HideUnavailable
        {
            get { return hideUnavailable; }
            set
            {
                // Like HideActioned, a change here goes through PropertyChanged to FilterList.
                // When set, it keeps only rows whose status is Ready.
                if (hideUnavailable != value)
                {
                    hideUnavailable = value;
                    OnPropertyChanged("HideUnavailable");
                }
            }
        }

        /// <summary>
        /// Refreshed from the AllowFoundStock setting on every load and raised for bindings.
        /// Nothing in this class reads it to decide behaviour.
        /// </summary>
        private bool allowAllocatingAndFoundStock = false;
        public bool AllowAllocatingAndFoundStock
        {
            get { return allowAllocatingAndFoundStock; }
            set
            {
                if (allowAllocatingAndFoundStock != value)
                {
                    allowAllocatingAndFoundStock = value;
                    OnPropertyChanged("AllowAllocatingAndFoundStock");
                }
            }
        }

        public AllocatedStockVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, CaseAppointment app)
            : base(uow, repo, errorHandler)
        {
            // The cast yields null for a null appointment and for any CaseAppointment that is not
            // a WorkAppointment, so both cases end in the exception below.
            Appointment = app as WorkAppointment;
            if (Appointment == null)
            {
                throw new Exception("Cannot load parts without a Work Appointment.");
            }

            // Either message reloads the list without the loading indicator, so stock used or
            // transfers received elsewhere show up here. The message payload is ignored.
            AddSubscription("AllocatedPartUsed", async (nothing) =>
            {
                await LoadData(silent: true);
            });
            AddSubscription("StockTransferReceived", async (nothing) =>
            {
                await LoadData(silent: true);
            });

            // Hooking the view model's own PropertyChanged is what ties the HideActioned and
            // HideUnavailable setters to FilterList.
            PropertyChanged += AllocatedStockVM_PropertyChanged;
        }

        private void AllocatedStockVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes to any other property, including AllowAllocatingAndFoundStock set during
            // loading, do not refilter.
            if (e.PropertyName == "HideActioned" || e.PropertyName == "HideUnavailable")
            {
                FilterList();
            }
        }

        public ICommand AddAllocatedStockCommand
        {
            get
            {
                // The getter builds a new Command on every read. The command holds no state
                // between taps.
                return new Command(async () =>
                {
                    List<string> options = new List<string>();
                    // The "|| true" makes this condition always true, so both add options are
                    // offered whatever AllowFoundStock is set to.
                    if (SMAppContext.Instance.GetSettingValue<bool>(AppSettings.AllowFoundStock) || true)
                    {
                        // The dialog returns the chosen caption as a string. Cancel or any caption
                        // other than the two below leads to no navigation.
                        MessagingService.Current.SendMessage("DisplayBlockingQuestion", new MessagingServiceChoice()
                        {
                            Items = new string[] { "Found Stock", "Allocate Existing Stock" },
                            Cancel = "Cancel",
                            Title = "Add Case Allocated Stock",
                            OnCompleted = async (result) =>
                            {
                                if (result == "Found Stock")
                                {
                                    // Don't link it to a warehouse item level
                                    if (SMAppContext.Instance.GetSettingValue<bool>(AppSettings.OnlineStockSearchForFoundItems))
                                    {
                                        // Both branches hand GetStockToFind to the picker page as
                                        // its selection callback. The setting only decides whether
                                        // items are searched online or picked from the stock list.
                                        await PushAsync(new StockSearchPage(GetStockToFind));
                                    }
                                    else
                                    {
                                        await PushAsync(new StockListPage(GetStockToFind, true, false));
                                    }
                                }
                                else if (result == "Allocate Existing Stock")
                                {
                                    // The same list page is used for both flows; only the callback
                                    // differs, so picking an item here leads to
                                    // GetStockToAllocate.
                                    await PushAsync(new StockListPage(GetStockToAllocate, true, false));
                                }
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Callback for the found-stock picker. It is async void, so the try block is the only
        /// place its failures are handled. MaxQuantity comes from the free stock level, but
        /// AllowOverSelection is set here and not in the allocate path, and serial numbers are
        /// always requested.
        /// </summary>
        public async void GetStockToFind(WarehouseItem whItem)
        {
            try
            {
                // Launch the quantity selector page
                await PushAsync(new StockQuantitySelectionPage(new StockQuantitySelection()
                    {
                        StockItem = whItem.WarehouseItemLevel.StockItem,
                        StockItemID = whItem.WarehouseItemLevel.StockItemID,
                        MaxQuantity = whItem.WarehouseItemLevel.FreeStockQuantity,
                        WarehouseID = whItem.WarehouseID,
                        AllowOverSelection = true,
                        SelectionReason = "find for Case " + Appointment.CaseNumber,
                        WarehouseItemLevel = whItem.WarehouseItemLevel
                    },
                        true, // We want the serial numbers to be passed back to us
                        StockQuantitySelectionVM.SelectionTypes.FoundStock,
                        Appointment,
                        FindStockCallback
                        ));
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Callback for the allocate picker. Unlike the find flow, whether serial numbers are
        /// collected depends on the TrackSerialNumberAllocation setting. FindStockCallback and
        /// AllocateStockCallback are the completion handlers for the two quantity pages.
        /// </summary>
        public async void GetStockToAllocate(WarehouseItem whItem)
        {
            try
            {
                // Read on each pick, so a change to the setting applies to the next item chosen.
                bool showSerialPage = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.TrackSerialNumberAllocation);
                // Launch the quantity selector page
                await PushAsync(new StockQuantitySelectionPage(new StockQuantitySelection()
                    {
                        StockItem = whItem.WarehouseItemLevel.StockItem,
                        StockItemID = whItem.WarehouseItemLevel.StockItemID,
                        MaxQuantity = whItem.WarehouseItemLevel.FreeStockQuantity,
                        WarehouseID = whItem.WarehouseID,
                        SelectionReason = "allocate on Case " + Appointment.CaseNumber,
                        WarehouseItemLevel = whItem.WarehouseItemLevel
                    },
                        showSerialPage, // We want the serial numbers to be passed back to us
                        StockQuantitySelectionVM.SelectionTypes.Normal, Appointment,
                        AllocateStockCallback
                        ));
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Runs when the found-stock quantity page completes. It asks for the source of the item
        /// and only then records the found stock, using the answer as the note passed to
        /// FoundStockForCase.
        /// </summary>
        public async Task FindStockCallback(StockQuantitySelection usedStock, List<TraceableItem> list)
        {
            try
            {
                MessagingService.Current.SendMessage("DisplayAskInput", new MessagingServiceAskInput
                {
                    Title = "Notes",
                    Question = "What is the source of the item?",
                    Validate = (val) => {
                        // Validation rejects an empty answer. The check in OnCompleted still
                        // covers any path where an empty value comes back.
                        return !string.IsNullOrEmpty(val);
                    },
                    OnCompleted = async (val) =>
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            // LoadAction wraps the call under the "Allocating Found Stock"
                            // message. The reload and toast follow after it, so the list shows the
                            // new row before the success toast.
                            await LoadAction(async () =>
                            {
                                // Send the found stock request
                                await UoW.FoundStockForCase(Appointment, usedStock, list, val);
                            }, "Allocating Found Stock");
                            await LoadData(silent: true);
                            MessagingService.Current.SendMessage("DisplayToast",
                                new ToastRequest(ToastRequest.ToastType.Success,
                                "Stock Found Successfully",
                                $"Found {usedStock.SelectedQuantity}x {usedStock.StockItem.Code} ({val})",
                                5)
                                );
                        }
                        else
                        {
                            // Reached when the prompt completes with no text, so nothing is sent
                            // to the unit of work.
                            RequestAlert("Process Cancelled", "Part addition was cancelled", "OK", SMSoundPlayer.Sounds.Error);
                        }
                    }
                });
                // These two pops run right after the prompt message is sent, without waiting for
                // its answer. They unwind the quantity page and the picker page that this flow
                // pushed.
                await PopAsync();
                await PopAsync();
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Runs when the allocate quantity page completes. It calls AllocateStockToCase only if
        /// something was chosen, then unwinds the two pages, reloads and shows a toast.
        /// </summary>
        public async Task AllocateStockCallback(StockQuantitySelection usedStock, List<TraceableItem> list)
        {
            try
            {
                // If we have anything to allocate, make the call
                if (usedStock.SelectedQuantity > 0 || list.Any(c => c.QuantitySelected > 0))
                {
                    // Runs only when a plain quantity above zero was chosen or any traceable item
                    // has QuantitySelected above zero. With 0 and no serial counts, no call is
                    // made, but the pops, reload and toast below still run.
                    await LoadAction(async () =>
                    {
                        // Allocate any remaining free stock
                        await UoW.AllocateStockToCase(Appointment, usedStock, list);
                    }, "Allocating Existing Stock");
                }
                // Two pops remove the quantity page and the stock list page pushed by
                // AddAllocatedStockCommand. The list then returns to this view.
                await PopAsync();
                await PopAsync();
                await LoadData(silent: true);
                MessagingService.Current.SendMessage("DisplayToast",
                    new ToastRequest(ToastRequest.ToastType.Success,
                    "Stock Allocated Succesfully",
                    $"{usedStock.SelectedQuantity}x {usedStock.StockItem.Code} Allocated to Case {Appointment.CaseNumber}",
                    5)
                    );

                // Reset only after the toast has used the value. This way a selection object that
                // is reused starts from zero.
                usedStock.SelectedQuantity = 0;
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        public override string LoadingMessage
        {
            get
            {
                return "Loading Allocated Stock";
            }
        }

        /// <summary>
        /// Each read builds a new command. _StockQuantitySelectionPage is declared outside the
        /// switch so the nested equipment callback can later remove that exact page instance.
        /// </summary>
        public override ICommand ItemSelectedCommand
        {
            get
            {
                return new Command<CaseAllocatedStock>(async (item) =>
                {
                    StockQuantitySelectionPage _StockQuantitySelectionPage = null;
                    try
                    {
                        // Statuses other than Ready and InTransit fall through
                        // without any action.
                        switch (item.Status)
                        {
                            // If it is available, ask what we want to do with it
                            case CaseAllocatedStock.Statuss.Ready:
                                // Offers only USE and LEAVE. The choice is handled in the
                                // OnCompleted lambda, which has its own try block because it runs
                                // after this command has returned.
                                MessagingService.Current.SendMessage("DisplayBlockingQuestion", new MessagingServiceChoice()
                                {
                                    Title = "Stock Actions",
                                    Cancel = "Cancel",
                                    Items = new string[] { USE, LEAVE },
                                    OnCompleted = async (result) =>
                                    {
                                        try
                                        {
                                            // Create the WarehouseItemLevel selection model
                                            StockQuantitySelection selection = new StockQuantitySelection() { MaxQuantity = item.Quantity, StockItem = item.StockItem, StockItemID = item.StockItemID };
                                            // The selection built above caps MaxQuantity at the
                                            // row's allocated Quantity. Each action then sets
                                            // SelectionReason to its own caption.
                                            switch(result)
                                            {
                                                case USE:
                                                    selection.SelectionReason = USE;
                                                    // The current login's warehouse decides where the
                                                    // used stock is taken from. A row with
                                                    // UsageWarehouseID 0 or equal to this value is
                                                    // resolved offline; any other warehouse is fetched
                                                    // online.
                                                    long userWarehouseId = SMAppContext.Instance.CurrentUserLogin.WarehouseID;

                                                    // If the warehouse is not set or if it is the same as the user
                                                    if (item.UsageWarehouseID == 0 || item.UsageWarehouseID == userWarehouseId)
                                                    {
                                                        // Select the item from the user's warehouse
                                                        long itemID = selection.StockItemID;
                                                        // The first local level for the stock item whose
                                                        // WarehouseID is the user's or 0 is taken. For
                                                        // example, with user warehouse 12, a level in
                                                        // warehouse 12 or 0 matches and one in warehouse 7
                                                        // does not.
                                                        WarehouseItemLevel wh = LocalRepo.QueryList<WarehouseItemLevel>(c => c.StockItemID == itemID).FirstOrDefault(c => c.WarehouseID == userWarehouseId || c.WarehouseID == 0);
                                                        if (wh == null) throw new Exception($"Failed to find item {selection.StockItem.Code} in the current warehouse {userWarehouseId} (offline)");
                                                        selection.WarehouseID = wh.WarehouseID;
                                                        selection.WarehouseItemLevel = wh;
                                                    }
                                                    else
                                                    {
                                                        // Select the item from the warehouse holding it
                                                        IEnumerable<WarehouseItemLevel> whItemsList = await UoW.GetAllWarehouseItems(item.UsageWarehouseID);
                                                        WarehouseItemLevel wh = LocalRepo.SingleOrDefault<WarehouseItemLevel>(c => c.StockItemID == selection.StockItemID, false);
                                                        // The level comes from the list just fetched online
                                                        // for UsageWarehouseID, taking the first entry whose
                                                        // StockItemID matches. No match throws, and the
                                                        // outer catch reports it.
                                                        wh = whItemsList.FirstOrDefault(c => c.StockItemID == selection.StockItemID);
                                                        if (wh == null) throw new Exception($"Failed to find item {selection.StockItem.Code} in warehouse {item.UsageWarehouseID} (online)");
                                                        selection.WarehouseID = wh.WarehouseID;
                                                        selection.WarehouseItemLevel = wh;
                                                    }

                                                    // Load the quantity selection page
                                                    _StockQuantitySelectionPage = new StockQuantitySelectionPage(selection,
                                                        true, // Whether we should ask for serial numbers or not
                                                        StockQuantitySelectionVM.SelectionTypes.Normal,
                                                        Appointment,
                                                        // When we are done with the dialog, go back and process the stock usage
                                                        async (stockSelection, serials) => 
                                                        {
                                                            // If we have to choose the associated equipment
                                                            if (SMAppContext.Instance.GetSettingValue<bool>(AppSettings.AllowAssignmentOfPartsToEquipment)
                                                                && EquipmentCoordinator.GetAppointmentEquipments(Appointment).Count() > 0)
                                                            {
                                                                // Force this page and wait for the callback using the SelectedEquippedEquipmentCallback delegate;
                                                                async void SelectedEquippedEquipment(AppointmentEquipment appEquip)
                                                                {
                                                                    // Remove the quantity selection page from the navigation to avoid issues with multiple usage of stock
                                                                    RemovePage(_StockQuantitySelectionPage);
                                                                    // Process the item usage with the associated equipment (or null if no equipment is associated)
                                                                    await ProcessItemUsage(USE, stockSelection.SelectedQuantity, item, serials, appEquip?.Equipment);
                                                                    // Pop the page now that we are done
                                                                    await PopAsync();
                                                                    // If there is an associated Equipment, notify that it is
                                                                    if(appEquip != null)
                                                                    {
                                                                        // appEquip is null when the user continues without
                                                                        // picking equipment. The usage is then recorded with
                                                                        // a null CaseEquipment and the second toast wording
                                                                        // is used.
                                                                        MessagingService.Current.SendMessage("DisplayToast",
                                                                            new ToastRequest(ToastRequest.ToastType.Success,
                                                                            "Stock Used",
                                                                            $"{selection.SelectedQuantity}x {selection.StockItem.Code} used against Equipment {appEquip.Equipment.SerialNumber}",
                                                                            5)
                                                                            );
                                                                    }
                                                                    else
                                                                    {
                                                                        MessagingService.Current.SendMessage("DisplayToast",
                                                                            new ToastRequest(ToastRequest.ToastType.Success,
                                                                            "Stock Used",
                                                                            $"{selection.SelectedQuantity}x {selection.StockItem.Code} used without being associated to Equipment",
                                                                            5)
                                                                            );
                                                                    }
                                                                    // Zeroed inside the local function because the
                                                                    // return below skips the shared reset at the end of
                                                                    // the callback.
                                                                    stockSelection.SelectedQuantity = 0;
                                                                }
                                                                // Reached only when
                                                                // AllowAssignmentOfPartsToEquipment is on and the
                                                                // appointment has at least one equipment. Usage is
                                                                // then deferred until CaseEquipmentPage calls
                                                                // SelectedEquippedEquipment back.
                                                                CaseEquipmentPage _CaseEquipmentPage = new CaseEquipmentPage(Appointment,
                                                                    SelectedEquippedEquipment
                                                                    );
                                                                await PushAsync(_CaseEquipmentPage);
                                                                // Returns before any usage is recorded.
                                                                // ProcessItemUsage, the pop and the toast all happen
                                                                // later inside SelectedEquippedEquipment.
                                                                return;
                                                            }
                                                            else
                                                            {
                                                                // Process the item usage
                                                                await ProcessItemUsage(USE, stockSelection.SelectedQuantity, item, serials, null);
                                                                // Let the user know everything is done
                                                                await PopAsync();
                                                                // Without equipment assignment, usage is recorded
                                                                // straight away with null equipment, and the pop
                                                                // closes the quantity page before the toast.
                                                                MessagingService.Current.SendMessage("DisplayToast",
                                                                    new ToastRequest(ToastRequest.ToastType.Success,
                                                                    "Stock Used",
                                                                    $"{selection.SelectedQuantity}x {selection.StockItem.Code} used on case",
                                                                    5)
                                                                    );
                                                            }                                                        

                                                            // Set the selected quantity to 0 so that if we need to add more, the next stock is correctly configured
                                                            stockSelection.SelectedQuantity = 0;
                                                        });

                                                    // Push the page
                                                    await PushAsync(_StockQuantitySelectionPage);
                                                    break;
                                                case LEAVE:
                                                    // The quantity page is pushed with the serial-number
                                                    // request turned off, and the callback records the
                                                    // chosen quantity as left on the vehicle.
                                                    selection.SelectionReason = LEAVE;
                                                    // Launch the quantity selection page and handle the results
                                                    await PushAsync(new StockQuantitySelectionPage(selection,
                                                        false, // We don't want the serial numbers to be passed back to us as we won't have serials on van stock
                                                        StockQuantitySelectionVM.SelectionTypes.Normal,
                                                        Appointment,
                                                        async (stockSelection, serials) =>
                                                        {
                                                            // The quantity and serials come from the page's
                                                            // completed selection, not from the allocated row. A
                                                            // partial quantity can therefore be left while the
                                                            // rest stays allocated.
                                                            await ProcessItemUsage(LEAVE, stockSelection.SelectedQuantity, item, serials, null);
                                                            await PopAsync();

                                                            // Let the user know everything is done
                                                            MessagingService.Current.SendMessage("DisplayToast",
                                                                new ToastRequest(ToastRequest.ToastType.Success,
                                                                "Stock Left On Vehicle",
                                                                $"{stockSelection.SelectedQuantity}x {stockSelection.StockItem.Code} left on vehicle",
                                                                5)
                                                                );

                                                            // Set the selected quantity to 0 so that if we need to add more, the next stock is correctly configured
                                                            stockSelection.SelectedQuantity = 0;
                                                        }));
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ErrorHandler.HandleError(ex);
                                        }
                                    }
                                });
                                break;
                            // If it is a transfer request, send the user to the transfer
                            case CaseAllocatedStock.Statuss.InTransit:
                                // An in-transit row without a linked StockTransferItem cannot be
                                // opened, so the user is told and nothing is pushed.
                                if (item.StockTransferItem == null)
                                {
                                    RequestAlert("Not Found", "Stock Transfer not found. It may be associated with another user and therefore cannot be received by you.", "OK", SMSoundPlayer.Sounds.Error);
                                    break;
                                }
                                // The transfer is looked up in the local repository by the item's
                                // StockTransferID. If it is not there, an error alert replaces
                                // navigation.
                                StockTransfer transfer = LocalRepo.SingleOrDefault<StockTransfer>(c => c.StockTransferID == item.StockTransferItem.StockTransferID, true);
                                if (transfer == null)
                                {
                                    RequestAlert("Error", $"Transfer with ID {item.StockTransferItem.StockTransferID} not found.", "OK", SMSoundPlayer.Sounds.Error);
                                    break;
                                }
                                // Opens the transfer for receiving. A StockTransferReceived
                                // message then reloads this list through the subscription set up
                                // in the constructor.
                                await PushAsync(new StockTransferItemsPage(transfer));
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.HandleError(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Sends the chosen quantity and serials to the unit-of-work method that matches the
        /// action. caseEquip only reaches UseAllocatedItem, and any action string other than USE or
        /// LEAVE does nothing.
        /// </summary>
        private async Task ProcessItemUsage(string action, decimal quantity, CaseAllocatedStock item, List<TraceableItem> serials, CaseEquipment caseEquip)
        {
            // Action we will take for this item
            switch (action)
            {
                case USE:
                    await UoW.UseAllocatedItem(item, Appointment, caseEquip, quantity, serials);
                    break;
                case LEAVE:
                    await UoW.LeaveAllocatedItemOnVehicle(item, Appointment, quantity, serials);
                    break;
            }
        }

        /// <summary>
        /// Builds one predicate from the two flags and applies it to ListItems. When neither flag
        /// is set, the existing filter is cleared instead.
        /// </summary>
        protected override void FilterList()
        {
            // Clearing matters here: without it, a filter from an earlier call would stay in place
            // after both flags were turned off.
            if (!HideActioned && !HideUnavailable) 
            {
                ListItems.ClearFilter();
                return;
            }
            // The predicate starts as always-true, so each enabled flag can be ANDed on. With both
            // flags set, only rows that are not actioned and are Ready remain.
            System.Linq.Expressions.Expression<Func<CaseAllocatedStock, bool>> filter = PredicateBuilder.True<CaseAllocatedStock>();
            if (HideActioned)
            {
                filter = PredicateBuilder.And(filter, c => !c.HasBeenActioned);
            }
            if (HideUnavailable)
            {
                // We don't care if it's not been actioned yet
                filter = PredicateBuilder.And(filter, c => c.Status == CaseAllocatedStock.Statuss.Ready);
            }
            // The expression is compiled once into a delegate, which the data source then runs
            // against each row.
            ListItems.Filter(filter.Compile());
        }

        /// <summary>
        /// Re-reads the AllowFoundStock setting, then returns every CaseAllocatedStock in the local
        /// repository whose SiSMCaseID matches the appointment. Filtering by the hide flags happens
        /// afterwards in FilterList.
        /// </summary>
        protected override async Task<IEnumerable<CaseAllocatedStock>> LoadDataInternal()
        {
            // The setting is re-read on every load, so changes to AllowFoundStock show up the next
            // time the list refreshes.
            AllowAllocatingAndFoundStock = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.AllowFoundStock);
            return LocalRepo.QueryList<CaseAllocatedStock>(c => c.SiSMCaseID == Appointment.SiSMCaseID, true);
        }
    }
}
