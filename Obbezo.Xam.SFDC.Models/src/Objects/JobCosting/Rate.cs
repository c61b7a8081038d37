/*
 * Rate entry read from JSON: its ID, an index and a name, all settable.
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    public class Rate
    {
        [JsonProperty("id")]
        public long RateID { get; set; }
        [JsonProperty("ri")]
        public long RateIndex { get; set; }
        [JsonProperty("n")]
        public string Name { get; set; }

    }
}
