/*
 * A request body that records the picked quantity against one works-order allocation line.
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.Operations.Models.Objects.WorksOrders.Requests
{
    public class PostWorksOrderIssueRequest
    {
        [JsonProperty("id")]
        public long WorksOrderAllocationLineID { get; set; }

        [JsonProperty("q")]
        public decimal PickedQuantity { get; set; }

    }
}
