using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    /// <summary>
    /// Activity record exchanged with the server under short JSON keys. Renaming a JsonProperty key
    /// changes the wire format, while renaming the C# property does not.
    /// </summary>
    public class JobCostingActivity
    {
        /// <summary>
        /// Job Costing Activity ID
        /// </summary>
        [JsonProperty("id")]
        public long ID { get; set; }

        /// <summary>
        /// Job Costing Activity Description
        /// </summary>
        [JsonProperty("d")]
        public string Description { get; set; }

        /// <summary>
        /// Job Costing Activity Sequence
        /// </summary>
        [JsonProperty("s")]
        public long Sequence { get; set; }

        /// <summary>
        /// Job Costing Activity Status
        /// </summary>
        [JsonProperty("st")]
        public string Status { get; set; }

        /// <summary>
        /// Job Costing Activity Active
        /// </summary>
        [JsonProperty("a")]
        public bool IsActive { get; set; }

    }
}
