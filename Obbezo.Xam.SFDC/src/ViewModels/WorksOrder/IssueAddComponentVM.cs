/*
 * Drives a screen that adds a new component line to a works order, or issues stock against an
 * existing allocation, by walking the user through a chain of selections. GetMaterialDetails loads
 * stock items and change reasons. After a stock item is chosen, UpdateWarehouses loads its
 * warehouses; after a warehouse, GetBinItems loads bins; after a bin, GetTraceableItems loads
 * batches or serials. Each step reads the selections made before it, so the methods must be called
 * in that order. Picked traceables build up in SelectedTraceableItems through
 * AddTraceableQuantity, HandleScan and DeleteSerial, each of which recomputes the totals through
 * UpdateQuantitySelected. AddIssueComponent then validates the whole state and sends a single
 * MaterialUpdate, and it reads ExisitingAllocation and ExisitingMaterial to choose between
 * preselecting and issuing or adding a new line.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Acr.UserDialogs;

using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.ViewModels.Base;

using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels.WorksOrder
{
    public class IssueAddComponentVM : XamNavigationViewModel
    {
        #region Properties

        // Request Details
        private int worksOrderID;
        /// <summary>
        /// Every setter in this region returns early when the value is unchanged, so
        /// OnPropertyChanged fires only on a real change. The caller must set WorksOrderID before
        /// AddIssueComponent, which copies it into the update unchanged.
        /// </summary>
        public int WorksOrderID { get => worksOrderID; set { if (worksOrderID == value) { return; } worksOrderID = value; OnPropertyChanged(); } }

        // Change Reasons
        private ObservableCollection<ChangeReason> changeReasons;
        /// <summary>
        /// Filled from the material details, and only consulted when adding a new line:
        /// AddIssueComponent requires a SelectedChangeReason only when ExisitingAllocation is
        /// false.
        /// </summary>
        public ObservableCollection<ChangeReason> ChangeReasons { get => changeReasons; set { if (Equals(ChangeReasons, value)) { return; } changeReasons = value; OnPropertyChanged(); } }

        // Selected Change Reason
        private ChangeReason selectedChangeReason;
        public ChangeReason SelectedChangeReason { get => selectedChangeReason; set { if (Equals(selectedChangeReason, value)) { return; } selectedChangeReason = value; OnPropertyChanged(); } }

        // Stock Items
        private ObservableCollection<StockItem> stockItems;
        public ObservableCollection<StockItem> StockItems { get => stockItems; set { if (Equals(StockItems, value)) { return; } stockItems = value; OnPropertyChanged(); } }

        // Selected Stock Item
        private StockItem selectedStockItem;
        /// <summary>
        /// The setter only notifies; it does not load warehouses, so UpdateWarehouses has to be
        /// called separately once a stock item is chosen here or by HandleScan.
        /// </summary>
        public StockItem SelectedStockItem
        {
            get => selectedStockItem;
            set
            {
                if (Equals(selectedStockItem, value)) { return; }
                selectedStockItem = value;
                OnPropertyChanged();
            }
        }

        // Warehouse Status
        private bool warehouseEnabled = false;
        /// <summary>
        /// Set to true by UpdateWarehouses once a non-null warehouse list has arrived.
        /// </summary>
        public bool WarehouseEnabled { get => warehouseEnabled; set { if (warehouseEnabled == value) { return; } warehouseEnabled = value; OnPropertyChanged(); } }

        // Bin Status
        private bool binEnabled = false;
        public bool BinEnabled { get => binEnabled; set { if (binEnabled == value) { return; } binEnabled = value; OnPropertyChanged(); } }

        // Other Fields Status
        private bool otherFieldsEnabled = false;
        public bool OtherFieldsEnabled { get => otherFieldsEnabled; set { if (otherFieldsEnabled == value) { return; } otherFieldsEnabled = value; OnPropertyChanged(); } }

        // Warehouse List
        private ObservableCollection<WarehouseItemQuantity> warehouses;
        public ObservableCollection<WarehouseItemQuantity> Warehouses { get => warehouses; set { if (Equals(Warehouses, value)) { return; } warehouses = value; OnPropertyChanged(); } }

        // Selected Warehouse
        private WarehouseItemQuantity selectedWarehouse;
        public WarehouseItemQuantity SelectedWarehouse { get => selectedWarehouse; set { if (Equals(selectedWarehouse, value)) { return; } selectedWarehouse = value; OnPropertyChanged(); } }

        // Comment
        private string newComponentComment;
        public string NewComponentComment { get => newComponentComment; set { if (string.Equals(newComponentComment, value, StringComparison.Ordinal)) { return; } newComponentComment = value; OnPropertyChanged(); } }

        // Quantity
        private string newMaterialQuantity;
        /// <summary>
        /// Kept as raw entry text and parsed with decimal.TryParse only for non-traceable items in
        /// AddIssueComponent; for example "2.5" becomes 2.5, while "abc" is rejected as an invalid
        /// quantity.
        /// </summary>
        public string NewMaterialQuantity { get => newMaterialQuantity; set { if (string.Equals(newMaterialQuantity, value, StringComparison.Ordinal)) { return; } newMaterialQuantity = value; OnPropertyChanged(); } }

        // Batch List Status
        private bool batchEnabled = false;
        public bool BatchEnabled { get => batchEnabled; set { if (batchEnabled == value) { return; } batchEnabled = value; OnPropertyChanged(); } }

        // Serial List Status
        private bool serialEnabled = false;
        public bool SerialEnabled { get => serialEnabled; set { if (serialEnabled == value) { return; } serialEnabled = value; OnPropertyChanged(); } }

        // Bin List
        private ObservableCollection<BinItem> binItems;
        public ObservableCollection<BinItem> BinItems { get => binItems; set { if (Equals(BinItems, value)) { return; } binItems = value; OnPropertyChanged(); } }

        // Traceable List
        private ObservableCollection<TraceableItem> traceableItems;
        public ObservableCollection<TraceableItem> TraceableItems { get => traceableItems; set { if (Equals(TraceableItems, value)) { return; } traceableItems = value; OnPropertyChanged(); } }

        // Selected Bin Item From Bin List
        private BinItem selectedBinItem;
        public BinItem SelectedBinItem { get => selectedBinItem; set { if (Equals(selectedBinItem, value)) { return; } selectedBinItem = value; OnPropertyChanged(); } }

        // Selected Traceable Item From Traceable List
        private TraceableItem selectedTraceableItem;
        public TraceableItem SelectedTraceableItem { get => selectedTraceableItem; set { if (Equals(selectedTraceableItem, value)) { return; } selectedTraceableItem = value; OnPropertyChanged(); } }

        // Selected Traceables Visibility
        private bool viewSelectedTraceables = false;
        public bool ViewSelectedTraceables { get => viewSelectedTraceables; set { if (viewSelectedTraceables == value) { return; } viewSelectedTraceables = value; OnPropertyChanged(); } }

        // Selected Traceable Items
        private ObservableCollection<TraceableItem> selectedTraceableItems = new ObservableCollection<TraceableItem>();
        /// <summary>
        /// Starts as an empty collection rather than null, so Add, Count and enumeration work
        /// before any traceable has been picked. AddTraceableQuantity(TraceableItem) swaps in a new
        /// sorted instance, so views must follow the property change rather than hold the old
        /// collection.
        /// </summary>
        public ObservableCollection<TraceableItem> SelectedTraceableItems { get => selectedTraceableItems; set { if (Equals(SelectedTraceableItems, value)) { return; } selectedTraceableItems = value; OnPropertyChanged(); } }

        // Add Component Button Status
        private bool enableAddComponent = false;
        public bool EnableAddComponent { get => enableAddComponent; set { if (enableAddComponent == value) { return; } enableAddComponent = value; OnPropertyChanged(); } }

        // Batch Height
        private int batchListHeight = 0;
        /// <summary>
        /// Derived in UpdateQuantitySelected as 40 per selected traceable row; for example three
        /// rows give 120.
        /// </summary>
        public int BatchListHeight { get => batchListHeight; set { if (batchListHeight == value) { return; } batchListHeight = value; OnPropertyChanged(); } }

        // Selected Item Traceable
        private bool isTraceable;
        public bool IsTraceable { get => isTraceable; set { if (isTraceable == value) { return; } isTraceable = value; OnPropertyChanged(); } }

        // Is Adding To Existing Allocation
        private bool existingAllocation = false;
        /// <summary>
        /// When true, ExisitingMaterial must already be set, because GetMaterialDetails,
        /// UpdateWarehouses, GetBinItems and AddIssueComponent all read its members to preselect
        /// values or to pick the line to issue.
        /// </summary>
        public bool ExisitingAllocation { get => existingAllocation; set { if (existingAllocation == value) { return; } existingAllocation = value; OnPropertyChanged(); } }

        // Existing Allocated Material
        private Material exisitingMaterial;
        public Material ExisitingMaterial { get => exisitingMaterial; set { if (Equals(exisitingMaterial, value)) { return; } exisitingMaterial = value; OnPropertyChanged(); } }

        // Required Quantity
        private decimal quantityRequired;
        /// <summary>
        /// Taken from ExisitingMaterial.QuantityAllocated when an existing allocation is loaded;
        /// QuantitySelected is the running sum of the selected traceable quantities.
        /// </summary>
        public decimal QuantityRequired { get => quantityRequired; set { if (Equals(quantityRequired, value)) { return; } quantityRequired = value; OnPropertyChanged(); } }

        // Selected Quantity
        private decimal quantitySelected;
        public decimal QuantitySelected { get => quantitySelected; set { if (Equals(quantitySelected, value)) { return; } quantitySelected = value; OnPropertyChanged(); } }

        // Serial Quantity
        private decimal serialQtyValue;
        public decimal SerialQtyValue { get => serialQtyValue; set { if (Equals(serialQtyValue, value)) { return; } serialQtyValue = value; OnPropertyChanged(); } }

        // Button Text //
        private string issueAddButtonText = "ADD";
        /// <summary>
        /// Starts as "ADD" and switches to "ISSUE" in GetMaterialDetails when an existing
        /// allocation is being issued.
        /// </summary>
        public string IssueAddButtonText { get => issueAddButtonText; set { if (string.Equals(issueAddButtonText, value, StringComparison.Ordinal)) { return; } issueAddButtonText = value; OnPropertyChanged(); } }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the application's <see cref="IssueAddComponentVM"/> class
        /// </summary>
        /// <param name="ds">Data service</param>
        /// <param name="repo">Local Storage</param>
        /// <param name="errorHandler">Error handler</param>
        public IssueAddComponentVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
        }

        /// <summary>
        /// Gets all Stock Item Details
        /// </summary>
        public async void GetMaterialDetails()
        {
            // This is an async void method, so callers cannot await it; every failure inside is
            // turned into an alert in the catch block.
            try
            {
                // Busy //
                IsLoading = true;

                // Get All Material Details //
                var materialDetails = new MaterialDetails();
                // The service result is captured into the local through the closure, and a null
                // result leaves any earlier StockItems and ChangeReasons in place.
                await LoadAction(async () =>
                {
                    materialDetails = await DataService.GetMaterialDetails();
                }, loadingText: "Collect Component Details...");

                // Check Result //
                if (materialDetails != null)
                {
                    // Set View Properties //
                    StockItems = new ObservableCollection<StockItem>(materialDetails.StockItems);
                    ChangeReasons = new ObservableCollection<ChangeReason>(materialDetails.ChangeReasons);
                }

                // Not Busy //
                IsLoading = false;

                // The lists are set first, so the existing allocation can be matched in them by
                // ItemID. If no stock item matches, SelectedStockItem becomes null.
                if (ExisitingAllocation)
                {
                    SelectedStockItem = StockItems.FirstOrDefault(x => x.ItemID == ExisitingMaterial.ItemID);
                    IssueAddButtonText = "ISSUE";
                    QuantityRequired = ExisitingMaterial.QuantityAllocated;
                }
            }
            catch (Exception)
            {
                RequestAlert("Workorder Error", "Failed during server Workorder update.\n\nCheck connection and try again.", "OK");
            }
        }

        /// <summary>
        /// Gets all Warehouses with available stock
        /// </summary>
        public async void UpdateWarehouses()
        {
            // Reads SelectedStockItem's ItemID and TraceableType, so call it only after a stock
            // item has been selected.
            try
            {
                // Set Warehouses //
                var warehouses = new List<WarehouseItemQuantity>();
                await LoadAction(async () =>
                {
                    // The TraceableType enum is passed to the service as its integer value.
                    warehouses = await DataService.GetStockItemWarehouses(SelectedStockItem.ItemID, (int)SelectedStockItem.TraceableType);
                }, loadingText: "Collect Component Details...");

                if (warehouses != null)
                {
                    // Set View Properties //
                    Warehouses = new ObservableCollection<WarehouseItemQuantity>(warehouses);

                    // Enable Warehouse Selection //
                    WarehouseEnabled = true;

                    // Set Default Selected Warehouse if Existing, or if Only One Available
                    if (ExisitingAllocation)
                    {
                        // For an existing allocation, its warehouse is preselected. Otherwise a
                        // single warehouse is chosen automatically, and with two or more the user
                        // must pick one.
                        SelectedWarehouse = Warehouses.FirstOrDefault(x => x.WarehouseID == ExisitingMaterial.WarehouseID);

                    }
                    else if (Warehouses.Count == 1)
                    {
                        SelectedWarehouse = Warehouses.First();
                    }
                }
            }
            catch (Exception)
            {
                RequestAlert("Workorder Error", "Failed during server Workorder update.\n\nCheck connection and try again.", "OK");
            }
        }

        /// <summary>
        /// Gets all bin items for stock item in warehouse
        /// </summary>
        public async void GetBinItems()
        {
            // Returns without doing anything until both a stock item and a warehouse are selected,
            // so calling it early only delays the load.
            try
            {
                // Check Inputs //
                if (SelectedStockItem == null || SelectedWarehouse == null) { return; }

                // Set Bin Items //
                var binItems = new List<BinItem>();
                await LoadAction(async () =>
                {
                    binItems = await DataService.GetBinItems(SelectedStockItem.ItemID, SelectedWarehouse.WarehouseID);
                }, loadingText: "Collect Bin Item Details...");

                if (binItems != null)
                {
                    // Set View Properties //
                    BinItems = new ObservableCollection<BinItem>(binItems);

                    // Set Default Selected Bin if Existing, or if Only One Available
                    if (ExisitingAllocation)
                    {
                        // Preselection follows the same rule as warehouses: the allocation's bin
                        // if one exists, otherwise the only bin when exactly one is returned.
                        // BinEnabled is set only after that choice is made.
                        SelectedBinItem = BinItems.FirstOrDefault(x => x.BinItemID == ExisitingMaterial.BinItemID);
                    }
                    else if (BinItems.Count == 1)
                    {
                        SelectedBinItem = BinItems[0];
                    }

                    // Enable Bin Selection //
                    BinEnabled = true;
                }
            }
            catch (Exception)
            {
                RequestAlert("Collect Bin Items Error", "Failed during server bin item collection.\n\nCheck connection and try again.", "OK");
            }
        }

        /// <summary>
        /// Gets all traceable items based on stock item, bin item and warehouse
        /// </summary>
        public async void GetTraceableItems()
        {
            try
            {
                // Check Inputs //
                if (SelectedStockItem == null || SelectedBinItem == null || SelectedWarehouse == null) { return; }

                // Set Traceable Items

                List<TraceableItem> traceableItems = new List<TraceableItem>();
                await LoadAction(async () =>
                {
                    // The bin is identified to the service by its Name, not its BinItemID. The
                    // allocation ID is sent as a string, and is "0" when there is no
                    // ExisitingMaterial.
                    traceableItems = await DataService.GetTraceableItems(SelectedStockItem.ItemID, SelectedBinItem.Name, SelectedWarehouse.WarehouseID, (ExisitingMaterial?.AllocationID ?? 0).ToString());
                }, loadingText: "Collect Bin Item Details...");

                if (traceableItems != null)
                {
                    // Set View Properties //
                    TraceableItems = new ObservableCollection<TraceableItem>(traceableItems);

                    // Set Screen View Options (Batch List Or Serial List) //
                    if (SelectedStockItem.TraceableType == TraceableType.Serial)
                    {
                        SerialEnabled = true;
                    }
                    else if (SelectedStockItem.TraceableType == TraceableType.Batch)
                    {
                        BatchEnabled = true;
                    }
                    else
                    {
                        SerialEnabled = false;
                        BatchEnabled = false;
                    }

                    // Set whenever a non-null list arrives, whatever the traceable type.
                    EnableAddComponent = true;
                    IsTraceable = true;
                }
            }
            catch (Exception)
            {
                RequestAlert("Collect Bin Items Error", "Failed during server bin item collection.\n\nCheck connection and try again.", "OK");
            }
        }

        /// <summary>
        /// Adds a new component line or issues an existing allocation
        /// </summary>
        public async void AddIssueComponent()
        {
            // The button is disabled for the whole attempt. Every failure path below turns it back
            // on, while success pops the modal and leaves it disabled.
            EnableAddComponent = false;
            var errorMessage = string.Empty;
            var quantity = decimal.Zero;

            // Validate Input //
            if (SelectedStockItem == null)
            {
                errorMessage = "You have not selected a stock item to add";
            }
            else if (!ExisitingAllocation && SelectedChangeReason == null)
            {
                errorMessage = "You have not selected a reason to add a new component line";
            }

            // For non-traceable items, any stock item or change reason error is reported first,
            // before the quantity text is parsed, so those messages take priority.
            if (SelectedStockItem?.TraceableType == TraceableType.Non)
            {
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    RequestAlert("Add new component error", errorMessage, "OK");
                    EnableAddComponent = true;
                    return;
                }

                // A quantity that is not a number is rejected here.
                if (!decimal.TryParse(NewMaterialQuantity, out quantity))
                {
                    errorMessage = "Quantity is not valid";
                }
                else if (SelectedWarehouse.FreeStock < quantity)
                {
                    errorMessage = "No free stock available in selected warehouse";
                }

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    RequestAlert("Add new component error", errorMessage, "OK");
                    EnableAddComponent = true;
                    return;
                }

                // A zero quantity passes the checks above, because 0 never exceeds FreeStock, so
                // it is caught here and reported by the shared check that follows.
                if (quantity == decimal.Zero)
                {
                    errorMessage = "Quantity needs to be greater than zero";
                }
            }
            else if (SelectedStockItem != null && SelectedStockItem.TraceableType != TraceableType.Non)
            {
                if (SelectedBinItem == null)
                {
                    errorMessage = "You have not selected a bin item";
                }
                else if (SelectedTraceableItems == null || SelectedTraceableItems.Count == 0)
                {
                    errorMessage = "You have not selected any a traceable item";
                }
            }

            // This shared report covers the change reason error for traceable items, the zero
            // quantity case and the bin and traceable errors.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                RequestAlert("Add new component error", errorMessage, "OK");
                EnableAddComponent = true;
                return;
            }


            try
            {
                // Check WOL details //
                var materialUpdate = new MaterialUpdate();

                // WorksOrderLineID and ChangeReasonID start at 0, and exactly one of them is
                // overwritten below depending on ExisitingAllocation.
                materialUpdate.StockItemID = SelectedStockItem.ItemID;
                materialUpdate.WarehouseID = SelectedWarehouse.WarehouseID;
                materialUpdate.WorksOrderID = WorksOrderID;
                materialUpdate.WorksOrderLineID = 0;
                materialUpdate.ChangeReasonID = 0;
                // Non-traceable items may have no bin selected, in which case 0 is sent.
                materialUpdate.BinItemID = SelectedBinItem != null ? SelectedBinItem.BinItemID : 0;
                materialUpdate.Quantity = quantity;
                materialUpdate.WarehouseItemID = SelectedWarehouse.WarehouseItemID;
                materialUpdate.LineComment = NewComponentComment;

                if (ExisitingAllocation)
                {
                    materialUpdate.WorksOrderLineID = ExisitingMaterial.WorksOrderLineID;
                }
                else
                {
                    materialUpdate.ChangeReasonID = SelectedChangeReason.ChangeReasonID;
                }

                // For traceable items, the quantity is the sum of the selected traceables; for
                // example, batches of 2 and 3.5 send 5.5.
                if (SelectedStockItem.TraceableType != TraceableType.Non)
                {
                    materialUpdate.TraceableItems = SelectedTraceableItems.ToList();
                    materialUpdate.Quantity = decimal.Zero;
                    foreach (var traceable in materialUpdate.TraceableItems)
                    {
                        materialUpdate.Quantity += traceable.Quantity;
                    }
                }

                var result = new Models.Web.HttpResponse();
                // An existing allocation is issued through a separate service call; otherwise a
                // new component line is added.
                await LoadAction(async () =>
                {
                    if (ExisitingAllocation)
                    {
                        result = await DataService.IssueAllocatedWorksOrderLine(materialUpdate);
                    }
                    else
                    {
                        result = await DataService.AddOrUpdateComponentWorksOrderLine(materialUpdate);
                    }
                }, loadingText: "Add New Component Line...");

                // Success is judged only by the status text "Created" or "OK"; any other code is
                // shown in a red toast and the button is enabled again.
                if (result.HttpCode == "Created" || result.HttpCode == "OK")
                {
                    await App.PopDetailModalAsync();

                    var toastConfig = new ToastConfig("Material Issued Succesfully");
                    toastConfig.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ObbezoGreen"];
                    UserDialogs.Instance.Toast(toastConfig);
                }
                else
                {
                    var toastConfig = new ToastConfig("Failed to add new component\n\nError: " + result.HttpCode);
                    toastConfig.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ObbezoRed"];
                    UserDialogs.Instance.Toast(toastConfig);
                    EnableAddComponent = true;
                }
            }
            catch (Exception exc)
            {
                RequestAlert("Works Order Line Error", "Failed during server Works order line quantity update.\n\n" + exc.Message, "OK");
                EnableAddComponent = true;
            }
        }

        /// <summary>
        /// Add Quantity to selected traceable item and add to list
        /// </summary>
        public void AddTraceableQuantity(decimal quantity)
        {
            // The quantity is written onto the selected item object itself before it is added.
            // This overload does not check for duplicates; HandleScan checks before calling it.
            if (SelectedTraceableItem != null)
            {
                SelectedTraceableItem.Quantity = quantity;
                SelectedTraceableItems.Add(SelectedTraceableItem);
            }
            // Totals and visibility are recomputed even when nothing was added.
            UpdateQuantitySelected();
        }

        /// <summary>
        /// Add traceable item to selected
        /// </summary>
        public void AddTraceableQuantity(TraceableItem traceableItem)
        {
            // Unlike the decimal overload, this one re-sorts by IdentificationNo and replaces the
            // collection, so the list stays ordered rather than in the order items were added.
            if (traceableItem != null)
            {
                SelectedTraceableItems.Add(traceableItem);
                SelectedTraceableItems = new ObservableCollection<TraceableItem>(SelectedTraceableItems.OrderBy(x => x.IdentificationNo));
            }
            UpdateQuantitySelected();
        }

        /// <summary>
        /// Delete serial row
        /// </summary>
        public void DeleteSerial(string identificationNo)
        {
            // Removes the first selected item with a matching IdentificationNo. If none matches,
            // Remove receives null and the collection is left unchanged.
            var list = new List<TraceableItem>(SelectedTraceableItems);
            var item = list.Find(c => c.IdentificationNo == identificationNo);
            SelectedTraceableItems.Remove(item);
            UpdateQuantitySelected();
        }

        /// <summary>
        /// Handle a scanned barcode as stock item, bin or traceable item
        /// </summary>
        public async Task HandleScan(Barcode barcode)
        {
            // Each scan fills the next missing selection in order: first the stock item, then the
            // bin, then a traceable. For example, three scans in a row select the item, its bin
            // and one serial.
            try
            {
                await LoadAction(async () =>
                {
                    // Check Stock Item is not Already Set //
                    if (SelectedStockItem == null)
                    {
                        // Get Stock Item Details From Barcode
                        var stockItemID = await DataService.GetStockItemByBarcode(barcode.Value);
                        // A positive ID means the barcode was recognised; the stock item is then
                        // looked up in the loaded StockItems and stays null if it is not listed
                        // there.
                        if (stockItemID > 0)
                        {
                            SelectedStockItem = StockItems.FirstOrDefault(x => x.ItemID == stockItemID);
                        }
                        else
                        {
                            RequestAlert("Stock Item Error", "Unable to find stock item with barcode " + barcode.Value, "OK");
                        }
                    }
                    else if (SelectedBinItem == null)
                    {
                        // The bin is matched by exact Name, and a barcode with no match leaves
                        // SelectedBinItem null, so the next scan is treated as a bin again.
                        SelectedBinItem = BinItems.FirstOrDefault(x => x.Name == barcode.Value);
                    }
                    else
                    {
                        if (TraceableItems != null)
                        {
                            var item = TraceableItems.FirstOrDefault(x => x.IdentificationNo == barcode.Value);
                            if (item != null)
                            {
                                // A traceable that is already selected is refused; a new one is
                                // added with quantity 1 per scan.
                                if (SelectedTraceableItems.FirstOrDefault(x => x.IdentificationNo == item.IdentificationNo) == null)
                                {
                                    SelectedTraceableItem = item;
                                    AddTraceableQuantity(1);
                                }
                                else
                                {
                                    RequestAlert("Serial Select", "Serial already selected", "OK");
                                }
                            }
                        }
                    }

                }, loadingText: "Finding Stock Item...");
            }
            catch (Exception)
            {
                IsBusy = false;
                RequestAlert("Workorder Error", "Failed during server Workorder check.\n\nCheck connection and try again.", "OK");
            }
        }

        /// <summary>
        /// Update Quantity Selected
        /// </summary>
        public void UpdateQuantitySelected()
        {
            // The total is reset and rebuilt from scratch each time, so it stays correct after any
            // add, delete or collection replacement.
            QuantitySelected = decimal.Zero;
            foreach (var selected in SelectedTraceableItems)
            {
                QuantitySelected += selected.Quantity;
            }

            BatchListHeight = (SelectedTraceableItems.Count) * 40; // Height of one Batch row

            // Show the batch content only when a batch is selected
            if (SelectedTraceableItems.Count > 0)
            {
                ViewSelectedTraceables = true;
            }
            else
            {
                ViewSelectedTraceables = false;
            }
        }

    }
}
