/*
 * One name-value pair read from the JSON keys "s" and "v", both strings.
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    public class JobCostingSetting
    {
        [JsonProperty("s")]
        public string Setting { get; set; }
        [JsonProperty("v")]
        public string Value {get;set;}
    }
}
