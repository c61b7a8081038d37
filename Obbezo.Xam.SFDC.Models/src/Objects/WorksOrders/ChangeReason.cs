/*
 * Pairs a change-reason ID with its text, and MaterialUpdate refers to one by ChangeReasonID.
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    public class ChangeReason
    {
        [JsonProperty("crid")]
        public long ChangeReasonID { get; set; }       
        [JsonProperty("r")]    
        public string Reason { get; set; }
    }
}
