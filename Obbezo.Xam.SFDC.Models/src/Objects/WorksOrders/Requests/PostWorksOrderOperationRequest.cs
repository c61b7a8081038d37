/*
 * Request body naming an operation, its works order and order line, the user, and an activity
 * type, serialized with short JSON keys.
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders.Requests
{
    public class PostWorksOrderOperationRequest
    {
        [JsonProperty("opid")]
        public long SiOperationID { get; set; }

        [JsonProperty("woid")]
        public long SiWorksOrderID { get; set; }

        [JsonProperty("wolid")]
        public long SiWorksOrderLineID { get; set; }

        [JsonProperty("user")]
        public string UserName { get; set; }

        [JsonProperty("at")]
        public string ActivityType { get; set; }
    }
}
