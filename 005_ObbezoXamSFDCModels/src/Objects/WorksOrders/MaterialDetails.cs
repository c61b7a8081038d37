using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    /// <summary>
    /// Lookup data for a material: candidate stock items and change reasons.
    /// </summary>
    public class MaterialDetails
    {
        [JsonProperty("sis")]
        public List<StockItem> StockItems { get; set; }
        [JsonProperty("crs")]
        public List<ChangeReason> ChangeReasons { get; set; }
    }
}
