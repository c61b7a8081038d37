/*
 * Shows one works order and lets the user issue its materials and book in its finished items.
 * CollectWorksOrderDetails reloads the order with its operations and materials, and runs again
 * after each successful issue or book-in so the page shows the new quantities. An issue starts in
 * MaterialSelected, which loads the allocated bins and opens a popup, and ends in
 * IssueWorksOrderLine, which checks the quantity against the allocation and posts it. A book-in
 * starts in GetFinishedItemBins, which builds the FinishedItem record, proposes the remaining
 * quantity and loads the bins, and ends in BookIn, which validates, asks for serials when needed
 * and posts. HandleScan shares FinishedItemBins and FinishedItem with the book-in, and every
 * loader reads WorkOrder, so WorkOrder must be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Autofac;
using FormsToolkit;
using Obbezo.Sage200.SFDC.WebAPI.Models.Operations;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders.Requests;
using Obbezo.Xam.SFDC.Models.Stock;
using Obbezo.Xam.SFDC.Models.Web;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels
{
    /// <summary>
    /// View model for one works order: its operations and materials, issuing an allocated
    /// material and booking in finished items.
    /// </summary>
    public class WorkOrderDetailVM : XamNavigationViewModel
    {
        #region Property bindings
        /// <summary>
        /// Must be set before any loader runs; CollectWorksOrderDetails replaces it with the
        /// server's copy when one comes back.
        /// </summary>
        WorkOrder workOrder;
        public WorkOrder WorkOrder
        {
            get => workOrder;
            set
            {
                if (Equals(workOrder, value))
                    return;
                workOrder = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Held in SequenceNo order and passed whole to the operation page when an operation is
        /// opened.
        /// </summary>
        List<Operation> operations;
        public List<Operation> Operations
        {
            get => operations;
            set
            {
                if (Equals(operations, value))
                    return;
                operations = value;
                OnPropertyChanged();
            }
        }

        List<Material> materials;
        public List<Material> Materials
        {
            get => materials;
            set
            {
                if (Equals(materials, value))
                    return;
                materials = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The material the issue popup works on; MaterialSelected attaches its allocated bins to
        /// it.
        /// </summary>
        Material selectedMaterial;
        public Material SelectedMaterial
        {
            get => selectedMaterial;
            set
            {
                if (Equals(selectedMaterial, value))
                    return;
                selectedMaterial = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Quantity to issue for the selected material, as typed.
        /// </summary>
        string newMaterialQuantity;
        /// <summary>
        /// Parsed as a decimal only in IssueWorksOrderLine, where non-numeric text is rejected.
        /// </summary>
        public string NewMaterialQuantity
        {
            get => newMaterialQuantity;
            set
            {
                if (string.Equals(newMaterialQuantity, value))
                    return;
                newMaterialQuantity = value;
                OnPropertyChanged();
            }
        }

        bool issuePopupOpen;
        public bool IssuePopupOpen
        {
            get => issuePopupOpen;
            set
            {
                if (issuePopupOpen == value)
                    return;
                issuePopupOpen = value;
                OnPropertyChanged();
            }
        }

        string finishedItemDetails;
        public string FinishedItemDetails
        {
            get => finishedItemDetails;
            set
            {
                if (string.Equals(finishedItemDetails, value))
                    return;
                finishedItemDetails = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The finished item being booked in; its BinName is bound to the bin entry.
        /// </summary>
        WOFinishedItem finishedItem;
        public WOFinishedItem FinishedItem
        {
            get => finishedItem;
            set
            {
                if (Equals(finishedItem, value))
                    return;
                finishedItem = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as an empty list so HandleScan can search it before any book-in is prepared;
        /// GetFinishedItemBins replaces it, with an empty list when its load fails.
        /// </summary>
        List<BinItem> finishedItemBins = new List<BinItem>();
        public List<BinItem> FinishedItemBins
        {
            get => finishedItemBins;
            set
            {
                if (Equals(finishedItemBins, value))
                    return;
                finishedItemBins = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ShowBookInBins decides whether BookIn requires a bin; BinSelectionEnabled only controls
        /// whether a bin can be picked from the loaded list.
        /// </summary>
        bool showBookInBins;
        public bool ShowBookInBins
        {
            get => showBookInBins;
            set
            {
                if (showBookInBins == value)
                    return;
                showBookInBins = value;
                OnPropertyChanged();
            }
        }

        bool binSelectionEnabled;
        public bool BinSelectionEnabled
        {
            get => binSelectionEnabled;
            set
            {
                if (binSelectionEnabled == value)
                    return;
                binSelectionEnabled = value;
                OnPropertyChanged();
            }
        }

        string bookInQuantity;
        public string BookInQuantity
        {
            get => bookInQuantity;
            set
            {
                if (string.Equals(bookInQuantity, value))
                    return;
                bookInQuantity = value;
                OnPropertyChanged();
            }
        }

        string bookInConfirmedText;
        public string BookInConfirmedText
        {
            get => bookInConfirmedText;
            set
            {
                if (string.Equals(bookInConfirmedText, value))
                    return;
                bookInConfirmedText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Cleared when a new book-in is prepared, and set together with BookInConfirmedText after
        /// a successful post.
        /// </summary>
        bool bookInConfirmed;
        public bool BookInConfirmed
        {
            get => bookInConfirmed;
            set
            {
                if (bookInConfirmed == value)
                    return;
                bookInConfirmed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The finished item's stock per bin, shown as a table.
        /// </summary>
        List<BinItem> workDetailItemsForTable;
        public List<BinItem> WorkDetailItemsForTable
        {
            get => workDetailItemsForTable;
            set
            {
                if (Equals(workDetailItemsForTable, value))
                    return;
                workDetailItemsForTable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set true only after the table data has loaded.
        /// </summary>
        bool finishedItemBinsOpen;
        public bool FinishedItemBinsOpen
        {
            get => finishedItemBinsOpen;
            set
            {
                if (finishedItemBinsOpen == value)
                    return;
                finishedItemBinsOpen = value;
                OnPropertyChanged();
            }
        }
        #endregion

        public WorkOrderDetailVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
        }

        /// <summary>
        /// Reloads the works order with its operations and materials; WorkOrder must be set.
        /// </summary>
        public async Task CollectWorksOrderDetails()
        {
            IsBusy = true;
            try
            {
                WorksOrderDetails details = null;
                await LoadAction(async () =>
                {
                    // The works order ID is sent to the service as text.
                    details = await DataService.GetWorksOrderDetails(WorkOrder.SiWorksOrderID.ToString());
                }, "Collecting Works Order Details...");

                // The current WorkOrder is kept when the server returns none, so the lines below
                // still have an order to read.
                if (details.WorkOrder != null)
                    WorkOrder = details.WorkOrder;

                // Operations opened from here carry the works order number, as the operation page
                // shows it.
                var operationList = details.Operations ?? new List<Operation>();
                foreach (var operation in operationList)
                    operation.WONumber = WorkOrder.WONumber;

                // Sequence numbers 30, 10 and 20, for example, are listed as 10, 20, 30.
                Operations = operationList.OrderBy(o => o.SequenceNo).ToList();
                Materials = details.Materials ?? new List<Material>();

                // Quantities show at most two decimals with trailing zeros dropped, so 5 booked of
                // 12.5 reads "Booked 5 of 12.5" under the finished item's name.
                FinishedItemDetails = $"{WorkOrder.FinishedItem}\nBooked {WorkOrder.FinishedItemBooked:0.##} of {WorkOrder.FinishedItemQuantity:0.##}";
            }
            catch (Exception ex)
            {
                RequestAlert("Works Order Error", "Unable to collect works order details. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the operation with the works order's operations, so sequence checks can be made
        /// there.
        /// </summary>
        public async Task OperationSelected(Operation operation)
        {
            await App.PushDetailAsync(new OperationDetail(operation, WorkOrder, Operations));
        }

        #region Materials
        /// <summary>
        /// Loads the bins the selected material is allocated from and opens the issue popup.
        /// </summary>
        public async void MaterialSelected()
        {
            // No selection means no bins are loaded and no popup opens.
            if (SelectedMaterial == null)
                return;

            try
            {
                // The material is captured before the await, so the loaded bins are attached to
                // the material that was selected when the load began.
                var material = SelectedMaterial;
                await LoadAction(async () =>
                {
                    material.AllocatedBinItems = await DataService.GetAllocatedBinItems(material.WorksOrderLineID);
                }, "Collecting Allocated Bins...");

                // AllocatedBinItems does not notify, so the whole material is raised again.
                OnPropertyChanged(nameof(SelectedMaterial));
                // The popup opens only after the bins load; a failed load shows an alert and does
                // not open it.
                IssuePopupOpen = true;
            }
            catch (Exception ex)
            {
                RequestAlert("Material Error", "Unable to collect the allocated bins. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
        }

        /// <summary>
        /// Issues the selected material's allocation with the quantity entered (the allocated
        /// quantity unless changed).
        /// </summary>
        public async void IssueWorksOrderLine()
        {
            var material = SelectedMaterial;
            if (material == null)
                return;

            // Blank or non-numeric text, zero and negatives all give this alert, for example
            // "abc", "0" and "-1".
            if (!decimal.TryParse(NewMaterialQuantity, out var quantity) || quantity <= decimal.Zero)
            {
                RequestAlert("Issue Component Error", "Quantity needs to be greater than zero", "OK", null);
                return;
            }

            // The allocated quantity is the upper limit: with 10 allocated, 10 is accepted and
            // 10.5 is refused.
            if (quantity > material.QuantityAllocated)
            {
                RequestAlert("Issue Component Error", "Quantity is more than the quantity allocated", "OK", null);
                return;
            }

            try
            {
                // The issue is tied to this material's own works order line, stock item, warehouse
                // and bin.
                var materialUpdate = new MaterialUpdate
                {
                    WorksOrderID = WorkOrder.SiWorksOrderID,
                    WorksOrderLineID = material.WorksOrderLineID,
                    StockItemID = material.ItemID,
                    WarehouseID = material.WarehouseID,
                    BinItemID = material.BinItemID,
                    Quantity = quantity
                };

                HttpResponse result = null;
                await LoadAction(async () =>
                {
                    result = await DataService.IssueAllocatedWorksOrderLine(materialUpdate);
                }, "Issuing Component...");

                // Both Created and OK count as success; any other code is shown in the alert and
                // the popup stays open.
                if (result.HttpCode == "Created" || result.HttpCode == "OK")
                {
                    IssuePopupOpen = false;

                    var toastConfig = new ToastConfig("Material Issued Succesfully");
                    toastConfig.BackgroundColor = (Color)Application.Current.Resources["ObbezoGreen"];
                    UserDialogs.Instance.Toast(toastConfig);

                    // Reloaded so the works order and materials show the state after the issue.
                    await CollectWorksOrderDetails();
                }
                else
                {
                    RequestAlert("Issue Component Error", "Failed to issue the component\n\nError: " + result.HttpCode, "OK", null);
                }
            }
            catch (Exception ex)
            {
                RequestAlert("Issue Component Error", "Failed to issue the component\n\nError: " + ex.Message, "OK", null);
            }
        }
        #endregion

        #region Finished items
        /// <summary>
        /// Prepares the book-in of finished items: the record to post, the remaining quantity and
        /// the bins of the finished item in its warehouse.
        /// </summary>
        public async Task GetFinishedItemBins()
        {
            // Hides any earlier confirmation and replaces the previous record with a new goods-in
            // record, prefilled with the works order's default bin.
            BookInConfirmed = false;
            FinishedItem = new WOFinishedItem
            {
                SiWorksOrderID = WorkOrder.SiWorksOrderID,
                GoodsType = StockQuantityRecord.GoodsTypes.GoodsIn,
                BinName = WorkOrder.FinishedItemBinName
            };

            // Proposes what is left to book, never below zero: 12 ordered with 9.5 booked proposes
            // 2.5, and 12 ordered with 13 booked proposes 0.
            var remaining = WorkOrder.FinishedItemQuantity - WorkOrder.FinishedItemBooked;
            BookInQuantity = (remaining > decimal.Zero ? remaining : decimal.Zero).ToString("0.##");

            try
            {
                await LoadAction(async () =>
                {
                    // Bins come from the finished stock item in the works order's
                    // WarehouseFinished.
                    FinishedItemBins = await DataService.GetFinishedItemBinItems((int)WorkOrder.FinishedItemStockItemID, WorkOrder.WarehouseFinished);
                }, "Collecting Bins...");
            }
            catch (Exception ex)
            {
                // Emptied on failure, so the checks below work from no bins instead of an earlier
                // load's.
                FinishedItemBins = new List<BinItem>();
                RequestAlert("Book In Error", "Unable to collect the finished item bins. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }

            // A bin is asked for only when the finished item is kept in bins.
            ShowBookInBins = FinishedItemBins.Count > 0 || !string.IsNullOrEmpty(WorkOrder.FinishedItemBinName);
            // With a default bin name but no bins loaded, a bin is shown as required but cannot be
            // picked, so the default stays in place.
            BinSelectionEnabled = FinishedItemBins.Count > 0;

            // When there is no default bin, the first loaded bin is proposed.
            if (string.IsNullOrEmpty(FinishedItem.BinName) && FinishedItemBins.Count > 0)
                FinishedItem.BinName = FinishedItemBins[0].Name;
        }

        /// <summary>
        /// Shows the finished item's stock per bin.
        /// </summary>
        public async Task ShowFinishedItemBins()
        {
            try
            {
                await LoadAction(async () =>
                {
                    WorkDetailItemsForTable = await DataService.GetFinishedItemBinItems((int)WorkOrder.FinishedItemStockItemID, WorkOrder.WarehouseFinished);
                }, "Collecting Bins...");

                FinishedItemBinsOpen = true;
            }
            catch (Exception ex)
            {
                RequestAlert("Finished Item Error", "Unable to collect the finished item bins. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
        }

        /// <summary>
        /// Books the entered quantity of finished items into the chosen bin; a traceable finished
        /// item first asks for its serial or batch numbers.
        /// </summary>
        public async Task BookIn()
        {
            // BookIn can run without a prepared record; it then builds one first, which also
            // resets BookInQuantity to the remaining quantity.
            if (FinishedItem == null)
                await GetFinishedItemBins();

            if (!decimal.TryParse(BookInQuantity, out var quantity) || quantity <= decimal.Zero)
            {
                RequestAlert("Book In Error", "Quantity needs to be greater than zero", "OK", null);
                return;
            }

            // A bin is required only while ShowBookInBins is on; otherwise the post goes without
            // one.
            if (ShowBookInBins && string.IsNullOrEmpty(FinishedItem.BinName))
            {
                RequestAlert("Book In Error", "Please scan or select a bin", "OK", null);
                return;
            }

            try
            {
                IsBusy = true;

                await LoadAction(async () =>
                {
                    // The stock item is attached to the record before IsTraceable and
                    // EnsureSerials are used below.
                    FinishedItem.StockItem = await DataService.GetStockItem(WorkOrder.FinishedItemStockItemID);
                }, "Checking Finished Item...");

                FinishedItem.QuantityToBook = quantity;
                FinishedItem.QuantitySelected = quantity;
                // Complete is set when this booking reaches the ordered quantity: with 12 ordered
                // and 9.5 booked, a quantity of 2.5 or more completes it and 2 does not.
                FinishedItem.Complete = WorkOrder.FinishedItemBooked + quantity >= WorkOrder.FinishedItemQuantity;

                // Cancelling the serial entry cancels the book-in.
                if (FinishedItem.IsTraceable && !await FinishedItem.EnsureSerials())
                    return;

                HttpResponse result = null;
                await LoadAction(async () =>
                {
                    // The company ID comes from device preferences and defaults to 0 when none is
                    // stored.
                    result = await DataService.PostFinishedItems(FinishedItem, Preferences.Get("CompanyID", 0));
                }, "Booking In...");

                if (result.HttpCode == "Created" || result.HttpCode == "OK")
                {
                    // For example, 3 units into bin B01 read "3 x <finished item> booked in to
                    // B01"; with no bin, the "to" part is left off.
                    BookInConfirmedText = $"{quantity:0.##} x {WorkOrder.FinishedItem} booked in" + (string.IsNullOrEmpty(FinishedItem.BinName) ? "" : $" to {FinishedItem.BinName}");
                    BookInConfirmed = true;
                    // Clearing the record makes the next BookIn prepare a new one, and bin scans
                    // stop applying until then.
                    FinishedItem = null;

                    await CollectWorksOrderDetails();
                }
                else
                {
                    RequestAlert("Book In Error", "Failed to book in the finished items\n\nError: " + result.HttpCode, "OK", null);
                }
            }
            catch (Exception ex)
            {
                RequestAlert("Book In Error", "Failed to book in the finished items\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        /// <summary>
        /// A scanned bin of the finished item selects it for the book-in; any other code is looked
        /// up as an operation barcode and the operation opened.
        /// </summary>
        public async Task HandleScan(Barcode barcode)
        {
            try
            {
                // A bin matches on either its barcode or its name, ignoring case.
                var bin = FinishedItemBins.FirstOrDefault(b => string.Equals(b.Barcode, barcode.Value, StringComparison.OrdinalIgnoreCase)
                                                            || string.Equals(b.Name, barcode.Value, StringComparison.OrdinalIgnoreCase));
                // A bin match counts only while a book-in record exists; otherwise the code is
                // looked up as an operation barcode.
                if (bin != null && FinishedItem != null)
                {
                    FinishedItem.BinName = bin.Name;
                    return;
                }

                OperationDetails result = null;
                await LoadAction(async () =>
                {
                    result = await DataService.GetOperationByBarcode(barcode.Value);
                }, "Finding by Operation Barcode...");

                // Reported as not found when any of the operation, its works order or the
                // operation list is missing from the result.
                if (result == null || result.Operation == null || result.WorkOrder == null || result.OperationList == null)
                {
                    RequestAlert("Scan Warning", "Unable to find a Operation with ID: " + barcode.Value, "OK", null);
                    return;
                }

                await App.PushDetailAsync(new OperationDetail(result));
            }
            catch (Exception ex)
            {
                RequestAlert("Operation Error", "Failed during server Operation check.\n\nCheck connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                // Sent on every path, including a bin match and a failed lookup.
                MessagingService.Current.SendMessage<string>("BarcodeReset", "Reset");
            }
        }
    }
}
