/*
 * Plain record for a job-costing phase read from short JSON keys; in this class "s" is the
 * sequence and "st" the status.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    public class JobCostingPhase
    {
		[JsonProperty("id")]
		public long ID { get; set; }
        [JsonProperty("d")]
        public string Description { get; set; }
        [JsonProperty("s")]
        public long Sequence { get; set; }
        [JsonProperty("st")]
        public string Status { get; set; }
    }
}
