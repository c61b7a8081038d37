/*
 * Carries one material change for a works-order line as JSON: the bin, stock item and warehouse,
 * the quantity, the chosen ChangeReason ID, an optional comment and any traceable entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    public class MaterialUpdate
    {
        [JsonProperty("woid")]
        public long WorksOrderID { get; set; }
        [JsonProperty("wolid")]
        public long WorksOrderLineID { get; set; }
        [JsonProperty("bid")]
        public long BinItemID { get; set; }
        [JsonProperty("sid")]
        public long StockItemID { get; set; }
        [JsonProperty("wid")]
        public long WarehouseID { get; set; }
        [JsonProperty("mqu")]
        public decimal Quantity { get; set; }
        [JsonProperty("crid")]
        public long ChangeReasonID { get; set; }
        /// <summary>
        /// Stays null if not set, and Newtonsoft writes it as JSON null by default.
        /// </summary>
        [JsonProperty("tra")]
        public List<TraceableItem> TraceableItems { get; set; }
        [JsonProperty("whiid")]
        public int WarehouseItemID { get; set; }
        [JsonProperty("com")]
        public string LineComment { get; set; }
    }
}
