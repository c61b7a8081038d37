/*
 * Maps one company from short JSON keys to its name, number and site fields; the keys must match
 * the payload.
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
    public class Company
    {
        [JsonProperty("na")]
        public string Name { get; set; }
        [JsonProperty("no")]
        public int Number { get; set; }
        [JsonProperty("sID")]
        public string SiteID { get; set; }
        [JsonProperty("sn")]
        public string SiteName { get; set; }
    }
}
