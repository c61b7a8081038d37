/*
 * Stock figures for one stock item in one warehouse and bin item, received under short JSON keys.
 * The quantity fields are independent stored values: nothing here derives FreeStock, InStock or
 * the allocation split from the others, so each holds exactly what was deserialized.
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    public class WarehouseItemQuantity
    {
        [JsonProperty("wid")]
        public int WarehouseItemID { get; set; }

        [JsonProperty("whid")]
        public int WarehouseID { get; set; }

        [JsonProperty("bid")]
        public int BinItemID { get; set; }

        [JsonProperty("sid")]
        public int StockItemID { get; set; }

        [JsonProperty("n")]
        public string WarehouseName { get; set; }

        [JsonProperty("d")]
        public string Description { get; set; }

        [JsonProperty("qu")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Allocated sits beside separate BOM, SOP and stock allocation fields. No sum among them
        /// is computed or checked here.
        /// </summary>
        [JsonProperty("al")]
        public decimal Allocated { get; set; }

        [JsonProperty("alb")]
        public decimal AllocatedBOM { get; set; }

        [JsonProperty("als")]
        public decimal AllocatedSOP { get; set; }

        [JsonProperty("alst")]
        public decimal AllocatedStock { get; set; }

        [JsonProperty("fst")]
        public decimal FreeStock { get; set; }

        [JsonProperty("ist")]
        public decimal InStock { get; set; }

        [JsonProperty("oo")]
        public decimal OnOrder { get; set; }

        [JsonProperty("r")]
        public decimal Reserved { get; set; }
    }
}
