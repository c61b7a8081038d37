/*
 * Groups a works order header with its operations and materials. A list is null when its key is
 * absent from the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    public class WorksOrderDetails
    {
        [JsonProperty("wo")]
        public WorkOrder WorkOrder { get; set; }

        [JsonProperty("op")]
        public List<Operation> Operations { get; set; }

        [JsonProperty("mat")]
        public List<Material> Materials { get; set; }
    }
}
