using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.Machines
{
    /// <summary>
    /// OBBEZO Machine Group class
    /// </summary>
    public class ObbezoMachineGroup
    {
        /// <summary>
        /// Machine Group ID
        /// </summary>
        [JsonProperty("mgid")]

        public int MachineGroupID { get; set; }

        /// <summary>
        /// Machine Resource Group ID
        /// </summary>
        [JsonProperty("mrgid")]

        public int MachineResourceGroupID { get; set; }

        /// <summary>
        /// Machine Group Reference
        /// </summary>
        [JsonProperty("r")]

        public string Reference { get; set; }

        /// <summary>
        /// Machine Group Description
        /// </summary>
        [JsonProperty("d")]
        public string Description { get; set; }

        /// <summary>
        /// Work Pattern ID
        /// </summary>
        [JsonProperty("wpid")]
        public int WorkPatternID { get; set; }

    }
}
