/*
 * Holds one works order as read by Newtonsoft.Json, with each property bound to a short JSON key,
 * and adds read-only, JSON-ignored properties for a Xamarin.Forms view to bind to. These computed
 * properties are worked out again on every read from the stored counts, percentages and due date.
 * Four of them look up colour resources in Application.Current.Resources, so they need the Forms
 * application to exist and those keys to be defined. Nothing here checks or recalculates the
 * incoming figures.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Objects
{
    public class WorkOrder
    {
        [JsonProperty("wono")]
        public string WONumber { get; set; }
        [JsonProperty("won")]
        public string WOName { get; set; }        
        [JsonProperty("woid")]
        public long SiWorksOrderID { get; set; }     
        [JsonProperty("c")]
        public string Customer { get; set; }
        [JsonProperty("so")]
        public string SalesOrderNo { get; set; }
        [JsonProperty("wodc")]
        public DateTime DateCreated { get; set; }
        [JsonProperty("wodd")]
        public DateTime DueDate { get; set; }
        [JsonProperty("wosd")]
        public DateTime StartDate { get; set; }
        [JsonProperty("st")]
        public string Status { get; set; }
        [JsonProperty("wotq")]
        public decimal TotalQuantity { get; set; }
        [JsonProperty("wotoc")]
        public decimal TotalOperationCount { get; set; }
        [JsonProperty("wococ")]
        public decimal CompletedOperationCount { get; set; }
        [JsonProperty("woqc")]
        public decimal QuantityComplete { get; set; }
        [JsonProperty("woocp")]
        public double OperationsCompletePercent { get; set; }
        [JsonProperty("wohcp")]
        public double HoursCompletePercent { get; set; }
        /// <summary>
        /// If the JSON leaves out this key, the initialiser keeps TimeSpan.Zero, and the same holds
        /// for the other initialised properties; an explicit JSON null still sets a string back to
        /// null.
        /// </summary>
        [JsonProperty("woeh")]
        public TimeSpan EstimatedHours { get; set; } = TimeSpan.Zero;
        [JsonProperty("woah")]
        public TimeSpan ActualHours { get; set; } = TimeSpan.Zero;
        [JsonProperty("woocc")]
        public string OperationsCompletedCount { get; set; } = string.Empty;
        [JsonProperty("wohcc")]
        public string HoursCompletedCount { get; set; } = string.Empty;
        [JsonProperty("fiag")]
        public int FinishedItemAutoGenerateOptionType { get; set; }
        [JsonProperty("fi")]
        public string FinishedItem { get; set; } = string.Empty;
        [JsonProperty("fisi")]
        public long FinishedItemStockItemID { get; set; }
        [JsonProperty("fibn")]
        public string FinishedItemBinName { get; set; }
        [JsonProperty("fitt")]
        public int FinishedItemTraceableTypeID { get; set; }
        [JsonProperty("fiq")]
        public decimal FinishedItemQuantity { get; set; }
        [JsonProperty("fib")]
        public decimal FinishedItemBooked { get; set; }
        [JsonProperty("co")]
        public string Comments { get; set; } = string.Empty;
        [JsonProperty("ar")]
        public string Area { get; set; } = string.Empty;
        [JsonProperty("bv")]
        public string BomVersion { get; set; } = string.Empty;
        [JsonProperty("whc")]
        public string WarehouseComponents { get; set; } = string.Empty;
        [JsonProperty("whf")]
        public string WarehouseFinished { get; set; } = string.Empty;
        /// <summary>
        /// Replaces positive or negative infinity with 0 so the shown value stays finite, and
        /// passes every other value through.
        /// </summary>
        [JsonIgnore]
        public double HoursPercent { get { if (double.IsInfinity(HoursCompletePercent)) { return 0.00; } else { return HoursCompletePercent; } } }
        /// <summary>
        /// Tests the raw HoursCompletePercent, not HoursPercent: 120 gives red, exactly 100 gives
        /// green, and positive infinity counts as over 100, so red.
        /// </summary>
        [JsonIgnore]
        public object HoursPercentBG { get { if (HoursCompletePercent > 100.00) { return Application.Current.Resources["ObbezoRed"]; } else { return Application.Current.Resources["ObbezoGreen"]; } } }
        /// <summary>
        /// The first test wins: 5 of 5 gives green, 2 of 5 blue and 0 of 5 grey, and with both
        /// counts at 0 the first test already holds, so green.
        /// </summary>
        [JsonIgnore]
        public object WOStatusBG { get { if (this.CompletedOperationCount >= this.TotalOperationCount) { return Application.Current.Resources["ObbezoGreen"]; } else if (this.CompletedOperationCount > decimal.Zero) { return Application.Current.Resources["ObbezoBlue"]; } else { return Application.Current.Resources["ObbezoGrey"]; } } }
        /// <summary>
        /// Reads OperationsCompletePercent: 100 or more gives green and anything lower gives blue.
        /// </summary>
        [JsonIgnore]
        public object QuantityPercentageBG { get { if (this.OperationsCompletePercent >= 100.00) { return Application.Current.Resources["ObbezoGreen"]; } else { return Application.Current.Resources["ObbezoBlue"]; } } }
        /// <summary>
        /// Compares against the local clock at read time, so the colour can turn red while the
        /// order is on screen, and a due date missing from the JSON stays DateTime.MinValue and
        /// shows red.
        /// </summary>
        [JsonIgnore]
        public object DateBG { get { if (this.DueDate < DateTime.Now) { return Application.Current.Resources["ObbezoRed"]; } else { return Application.Current.Resources["ObbezoGrey"]; } } }
    }
}
