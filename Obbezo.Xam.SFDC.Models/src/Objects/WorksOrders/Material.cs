/*
 * Represents one material line of a works order as read from JSON, with its required, issued,
 * allocated and reserved quantities, and derives flags and colour resources from them for a view
 * to bind to. The colour getters read Application.Current.Resources on every access. All checks
 * use exact decimal equality, so a line counts as done only when the figures match to the last
 * digit.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    public class Material
    {
        [JsonProperty("iid")]
        public int ItemID { get; set; }
        [JsonProperty("woid")]
        public int WorksOrderID { get; set; }
        [JsonProperty("wolid")]
        public int WorksOrderLineID { get; set; }
        [JsonProperty("alid")]
        public long AllocationID { get; set; }       
        [JsonProperty("it")]
        public string Code { get; set; }
        [JsonProperty("na")]
        public string Name { get; set; }      
        [JsonProperty("whid")]
        public int WarehouseID { get; set; }
        [JsonProperty("qu")]
        public decimal Quantity { get; set; }
        [JsonProperty("qi")]
        public decimal QuantityIssued { get; set; }
        [JsonProperty("qa")]
        public decimal QuantityAllocated { get; set; }
        [JsonProperty("qr")]
        public decimal QuantityReserved { get; set; }
        [JsonProperty("oq")]
        public decimal OriginalQuantity { get; set; }
        [JsonProperty("fsq")]
        public decimal FreeStockQuantity { get; set; }
        [JsonProperty("tid")]
        public int TraceableID { get; set; }
        [JsonProperty("bid")]
        public int BinItemID { get; set; }
        [JsonProperty("lid")]
        public int LineTypeID { get; set; }
        /// <summary>
        /// True for any positive allocation, while zero or a negative value blocks issuing.
        /// </summary>
        [JsonIgnore]
        public bool CanIssue { get { if (this.QuantityAllocated > decimal.Zero) { return true; } else { return false; } } }
        /// <summary>
        /// Needs an exact match: 10 required and 10 issued gives true, while 10 and 12 gives false.
        /// </summary>
        [JsonIgnore]
        public bool IsIssued { get { if (this.Quantity == this.QuantityIssued) { return true; } else { return false; } } }
        [JsonIgnore]
        public object IssuedColor { get { if (this.Quantity == this.QuantityIssued) { return Application.Current.Resources["ObbezoGreen"]; } else { return Application.Current.Resources["ObbezoGrey"]; } } }
        [JsonIgnore]
        public bool IsTraceable { get { if(TraceableID > 0) { return true; } else { return false; } } }
        /// <summary>
        /// Grey only when the allocated amount equals the required amount exactly; under- or
        /// over-allocation, such as 8 or 12 against 10, shows red.
        /// </summary>
        [JsonIgnore]
        public object AllocatedColor { get { if (this.Quantity == this.QuantityAllocated) { return Application.Current.Resources["ObbezoGrey"]; } else { return Application.Current.Resources["ObbezoRed"]; } } }
        /// <summary>
        /// Line type 6 maps to green and every other type to dark grey, and the result is a colour
        /// object, not a bool.
        /// </summary>
        [JsonIgnore]
        public object IsSubAssembly { get { if (this.LineTypeID == 6) { return Application.Current.Resources["ObbezoGreen"]; } else { return Application.Current.Resources["ObbezoDarkGrey"]; } } }
        /// <summary>
        /// Marked JsonIgnore, so it stays null after deserialisation until code assigns it.
        /// </summary>
        [JsonIgnore]
        public List<BinItem> AllocatedBinItems { get; set; }
    }
}
