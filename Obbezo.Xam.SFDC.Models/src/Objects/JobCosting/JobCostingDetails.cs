using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    /// <summary>
    /// Bundles one job with its phase, stage, activity, header, operation and operation header. Any
    /// part absent from the JSON stays null, so each must be checked before use.
    /// </summary>
    public class JobCostingDetails
    {
        /// <summary>
        /// Job
        /// </summary>
        [JsonProperty("j")]
        public JobCostingJob Job { get; set; }

        /// <summary>
        /// Job Phase
        /// </summary>
        [JsonProperty("jp")]
        public JobCostingPhase JobPhase { get; set; }

        /// <summary>
        /// Job Stage
        /// </summary>
        [JsonProperty("js")]
        public JobCostingStage JobStage { get; set; }

        /// <summary>
        /// Job Activity
        /// </summary>
        [JsonProperty("ja")]
        public JobCostingActivity JobActivity { get; set; }

        /// <summary>
        /// Job Header
        /// </summary>
        [JsonProperty("jh")]
        public JobCostingHeader JobHeader { get; set; }

        /// <summary>
        /// Job Operation
        /// </summary>
        [JsonProperty("jo")]
        public JobCostingOperation JobOperation { get; set; }

        /// <summary>
        /// Job Operation Header
        /// </summary>
        [JsonProperty("joh")]
        public JobCostingOperationHeader JobOperationHeader { get; set; }

    }
}
