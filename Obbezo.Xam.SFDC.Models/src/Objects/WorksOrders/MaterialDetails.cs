/*
 * Bundles the stock items and change reasons that arrive together in one JSON payload, and defines
 * the traceability and bill-of-materials item kinds that StockItem uses.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    public class MaterialDetails
    {
        [JsonProperty("sis")]
        public List<StockItem> StockItems { get; set; }
        [JsonProperty("crs")]
        public List<ChangeReason> ChangeReasons { get; set; }
    }

    public enum TraceableType
    {
        /// <summary>
        /// The aliases share these three numbers, so Serial and SerialNoRequired compare equal and
        /// Enum.ToString may print either name.
        /// </summary>
        NonTraceable = 0,
        Serial = 1,
        Batch = 2,
        // Other names the callers use for the same three values.
        Non = NonTraceable,
        Normal = Serial,
        SerialNoRequired = Serial,
        BatchNoRequired = Batch,
        Batch_Item = Batch
    }

    public enum BOMItemType
    {
        Component = 0,
        StockedBuiltItem = 1,
        PhantomBuiltItem = 2,
        BuiltorBought = 3
    }
}
