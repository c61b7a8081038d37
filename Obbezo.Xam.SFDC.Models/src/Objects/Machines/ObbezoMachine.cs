using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.Machines
{
    /// <summary>
    /// OBBEZO Machine Class
    /// </summary>
    public class ObbezoMachine
    {
        /// <summary>
        /// Machine ID
        /// </summary>
        [JsonProperty("mid")]
        public int MachineID { get; set; }

        /// <summary>
        /// Machine Resource ID
        /// </summary>
        [JsonProperty("mrid")]
        public int MachineResourceID { get; set; }

        /// <summary>
        /// Machine Reference
        /// </summary>
        [JsonProperty("r")]
        public string Reference { get; set; }

        /// <summary>
        /// Machine Description
        /// </summary>
        [JsonProperty("d")]
        public string Description { get; set; }

        /// <summary>
        /// Machine Group ID
        /// </summary>
        [JsonProperty("mgid")]
        public int MachineGroupID { get; set; }

        /// <summary>
        /// Machine Group Reference
        /// </summary>
        [JsonProperty("mgr")]
        public string MachineGroupReference { get; set; }

        /// <summary>
        /// Machine Group Description
        /// </summary>
        [JsonProperty("mgd")]
        public string MachineGroupDescription { get; set; }

        /// <summary>
        /// Work Pattern ID
        /// </summary>
        [JsonProperty("wpid")]
        public int WorkPatternID { get; set; }

    }
}
