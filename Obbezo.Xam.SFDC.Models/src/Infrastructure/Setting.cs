/*
 * Key/value row stored through SQLite-net. The constants are the Key texts under which settings
 * are saved and looked up, and Value holds each setting as text. ID is assigned by the database on
 * insert.
 */
using SQLite;

namespace Obbezo.Xam.SFDC.Models.Infrastructure
{
    public class Setting
    {
        /// <summary>
        /// These strings are what is stored in the Key column, so changing one orphans rows already
        /// saved under the old text. Several differ from their constant names, e.g.
        /// CURRENT_COMPANY_ID is "Company ID" with a space, and RECEIVE_INTO_BIN is
        /// "ReceivePOsIntoBin".
        /// </summary>
        public const string CURRENT_WEBAPI_URL = "WebAPIURL";
        public const string CURRENT_COMPANY_ID = "Company ID";
        public const string CURRENT_LICENSE_EXPIRY = "LicenseExpiry";
        public const string CURRENT_USER_LOGIN = "UserLogin";
        public const string LAST_BT_DEVICE = "LastBTDevice";
        public const string RECEIVE_INTO_BIN = "ReceivePOsIntoBin";
        public const string QUANTITY_TYPE_LIMIT = "AllowQuantityTypeLimit";
        public const string SETTING_LABOUR_ONLY = "LabourOnly";
        public const string SETTING_TALogin = "TALogin";
        public const string SETTING_OPERATIONS_ONLY = "OperationsLogin";
        public const string SETTING_SERVER_DEVICE_TIME_DIFF = "ServerDeviceTimeDiff";
        public const string SETTING_TIME_DIFF_ON = "TimeDiffOn";
        public const string DisablePODueThisWeekOverdue = "DisablePODueThisWeekOverdue";
        public const string AutoPopulateSOPDespatchCounts = "AutoPopulateSOPDespatchCounts";
        public const string AllowReceiptIntoSelectedBin = "AllowReceiptIntoSelectedBin";
        public const string EnableMoveToButtonOnSOPDespatch = "EnableMoveToButtonOnSOPDespatch";
        public const string AllowPrintPackingList = "AllowPrintPackingList";
        public const string HideInfoTabOnSOPDespatch = "HideInfoTabOnSOPDespatch";
        public const string AllowLabelPrintingAtPutAway = "AllowLabelPrintingAtPutAway";
        public const string BinsMustAlwaysBeScanned = "BinsMustAlwaysBeScanned";
        public const string AllowOverReceive = "AllowOverReceive";
        public const string AllowStockItemScanningOnPick = "AllowStockItemScanningOnPick";
        public const string AutoSelectBinAfterStockItemScanOnPick = "AutoSelectBinAfterStockItemScanOnPick";
        /// <summary>
        /// Twenty numbered keys, SOPAnalysisCode1 to SOPAnalysisCode20, each identical to its
        /// constant name.
        /// </summary>
        public const string SOPAnalysisCode1 = "SOPAnalysisCode1";

        public const string SOPAnalysisCode2 = "SOPAnalysisCode2";

        public const string SOPAnalysisCode3 = "SOPAnalysisCode3";

        public const string SOPAnalysisCode4 = "SOPAnalysisCode4";

        public const string SOPAnalysisCode5 = "SOPAnalysisCode5";

        public const string SOPAnalysisCode6 = "SOPAnalysisCode6";

        public const string SOPAnalysisCode7 = "SOPAnalysisCode7";

        public const string SOPAnalysisCode8 = "SOPAnalysisCode8";

        public const string SOPAnalysisCode9 = "SOPAnalysisCode9";

        public const string SOPAnalysisCode10 = "SOPAnalysisCode10";

        public const string SOPAnalysisCode11 = "SOPAnalysisCode11";

        public const string SOPAnalysisCode12 = "SOPAnalysisCode12";

        public const string SOPAnalysisCode13 = "SOPAnalysisCode13";

        public const string SOPAnalysisCode14 = "SOPAnalysisCode14";

        public const string SOPAnalysisCode15 = "SOPAnalysisCode15";

        public const string SOPAnalysisCode16 = "SOPAnalysisCode16";

        public const string SOPAnalysisCode17 = "SOPAnalysisCode17";

        public const string SOPAnalysisCode18 = "SOPAnalysisCode18";

        public const string SOPAnalysisCode19 = "SOPAnalysisCode19";

        public const string SOPAnalysisCode20 = "SOPAnalysisCode20";

        public const string AutoConfirmPick = "AutoConfirmPick";

        /// <summary>
        /// AutoIncrement with PrimaryKey makes SQLite assign ID when a row is inserted.
        /// </summary>
        [AutoIncrement, PrimaryKey]
        public int ID { get; set; }
        /// <summary>
        /// No index or unique attribute is declared, so the table itself does not stop two rows
        /// from sharing one Key.
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// Always text, so any number or flag is saved in string form and must be parsed back when
        /// read.
        /// </summary>
        public string Value { get; set; }
    }
}
