/*
 * Describes a bin that holds a stock item, with its priority, barcode, stock, current and
 * allocated quantities and warehouse name, read from short JSON keys; Material.AllocatedBinItems
 * and StockItem.BinItems hold lists of it.
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    public class BinItem
    {
        [JsonProperty("bid")]
        public int BinItemID { get; set; }
        [JsonProperty("bp")]
        public int BinPriority { get; set; }
        [JsonProperty("b")]
        public string Barcode { get; set; }
        [JsonProperty("n")]
        public string Name { get; set; }
        [JsonProperty("qis")]
        public decimal QuantityInStock { get; set; }
        [JsonProperty("cq")]
        public decimal CurrentQuantity { get; set; }
        [JsonProperty("aq")]
        public decimal AllocatedQuantity { get; set; }
        [JsonProperty("sid")]
        public int StockItemID { get; set; }
        [JsonProperty("wn")]
        public string WarehouseName { get; set; }
    }
}
