/*
 * Names one stop reason by numeric ID and name, read from the JSON keys "rid" and "n".
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
    public class StopReason
    {
        [JsonProperty("rid")]
        public long ReasonID { get; set; }
        [JsonProperty("n")]
        public string Name { get; set; }
    }
}
