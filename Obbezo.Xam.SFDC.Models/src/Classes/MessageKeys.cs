/*
 * Holds string constants that name messages: dialog and prompt requests, sounds, load progress,
 * scanner and barcode events, and the results of order, stock and operation steps. Code that sends
 * or matches these messages can share one spelling instead of repeating literals. Every one of the
 * fifty-four values is distinct.
 */
namespace Obbezo.Xam.SFDC.Models.Classes
{
    /// <summary>
    /// Because these are const fields, C# copies each value into every assembly that uses it, so
    /// changing a value takes effect only once those assemblies are rebuilt.
    /// </summary>
    public static class MessageKeys
    {
        public const string DisplayAlert = "DisplayAlert";
        public const string DisplayQuestion = "DisplayQuestion";
        /// <summary>
        /// The value here is "DisplayBlockingQuestion", not the field's own name, so anything that
        /// matches on raw text must use that string.
        /// </summary>
        public const string DisplayChoice = "DisplayBlockingQuestion";
        public const string DisplayAskInput = "DisplayAskInput";
        public const string DisplayToast = "DisplayToast";
        public const string DisplayMultiChoice = "DisplayMultiChoice";
        public const string DisplayDateTimeDialog = "DisplayDateTimeDialog";
        public const string DisplayTimePeriodDialog = "DisplayTimePeriodDialog";
        public const string DisplayAskPhoto = "DisplayAskPhoto";
        public const string DisplayAskFile = "DisplayAskFile";
        public const string PlaySound = "PlaySound";
        /// <summary>
        /// The next four keys form a set: loading, success, failure and state changed. The four
        /// WarehouseItems keys below follow the same pattern, so a new load step fits best as a
        /// matching set.
        /// </summary>
        public const string BackgroundDataLoading = "BackgroundDataLoading";
        public const string BackgroundDataLoadSuccess = "BackgroundDataLoadSuccess";
        public const string BackgroundDataLoadFailure = "BackgroundDataLoadFailure";
        public const string BackgroundDataLoadStateChanged = "BackgroundDataLoadStateChanged";
        public const string WarehouseItemsLoading = "WarehouseItemsLoading";
        public const string WarehouseItemsLoadSuccess = "WarehouseItemsLoadSuccess";
        public const string WarehouseItemsLoadFailure = "WarehouseItemsLoadFailure";
        public const string WarehouseItemsLoadStateChanged = "WarehouseItemsLoadStateChanged";
        public const string Exception = "Exception";
        public const string PINScanned = "PINScanned";
        public const string WorksOrderIssued = "WorksOrderIssued";
        public const string WorksOrderPicked = "WorksOrderPicked";
        public const string WorksOrderRefresh = "WorksOrderRefresh";
        public const string WorksOrderFinishedItems = "WorksOrderFinishedItems";
        public const string WorksOrderBookedIn = "WorksOrderBookedIn";
        public const string ScannerAttached = "ScannerAttached";
        /// <summary>
        /// The field name and its value are spelled differently; the value is "ScannerDetached".
        /// </summary>
        public const string ScannerDetatched = "ScannerDetached";
        public const string BTConnectionRequested = "BTConnectionRequested";
        public const string SalesOrderRefresh = "SalesOrderRefresh";
        public const string BarcodeScanned = "BarcodeScanned";
        public const string BarcodeReset = "BarcodeReset";
        public const string SerialsRequired = "SerialsRequired";
        public const string KitLinesRefresh = "KitLinesRefresh";
        public const string KitBuilt = "KitBuilt";
        public const string BinStocktakeComplete = "BinStocktakeComplete";
        public const string BinCreated = "BinCreated";
        public const string POReceived = "POReceived";
        public const string POReturned = "POReturned";
        public const string PODespatched = "PODespatched";
        public const string SOPDespatched = "SOPDespatched";
        public const string SOPReturned = "SOPReturned";
        public const string StockTransferDespatched = "StockTransferDespatched";
        public const string ItemPutAway = "ItemPutAway";
        public const string NfcTagRead = "NfcTagRead";
        public const string SerialValidationRequired = "SerialValidationRequired";
        /// <summary>
        /// The four Operation keys cover the start, end, refresh and details of an operation.
        /// </summary>
        public const string OperationStarted = "OperationStarted";
        public const string OperationEnded = "OperationEnded";
        public const string OperationRefresh = "OperationRefresh";
        public const string OperationDetails = "OperationDetails";
        public const string DisplayProgress = "DisplayProgress";
        public const string DisplayOperation = "DisplayOperation";
        public const string AttendanceUpdated = "AttendanceUpdated";
        /// <summary>
        /// A new key needs a value not already used above, because keys are told apart only by
        /// their text.
        /// </summary>
        public const string ListFiltered = "ListFiltered";
    }
}
