/*
 * One choice inside an attribute list, where ListID points back to the owning list's ID.
 */
using Newtonsoft.Json;

namespace Obbezo.API.Sage200.WebAPI.Models.TCM
{
    public class NCAttributeListValue
    {
        [JsonProperty("id")]
        public long ID { get; set; }

        [JsonProperty("lid")]
        public long ListID { get; set; }

        [JsonProperty("ln")]
        public string ListValue { get; set; }
    }
}
