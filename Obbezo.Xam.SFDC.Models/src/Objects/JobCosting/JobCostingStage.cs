/*
 * Plain record for a job-costing stage with the same shape and JSON keys as JobCostingPhase: ID,
 * description, sequence and status.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    public class JobCostingStage
    {
		[JsonProperty("id")]
		public long ID {get;set;}
        [JsonProperty("d")]
        public string Description { get; set; }
        [JsonProperty("s")]
        public long Sequence { get; set; }
        [JsonProperty("st")]
        public string Status { get; set; }
    }
}
