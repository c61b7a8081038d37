using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    /// <summary>
    /// Job header from the server. ActiveBG and CurrentActiveTime are computed locally and never
    /// serialized.
    /// </summary>
    public class JobCostingHeader
    {
        /// <summary>
        /// Job Costing Header ID
        /// </summary>
        [JsonProperty("id")]
        public long ID { get; set; }

        /// <summary>
        /// Job Costing Header Cost Code
        /// </summary>
        [JsonProperty("cc")]
        public string CostCode { get; set; }

        /// <summary>
        /// Job Costing Header Description
        /// </summary>
        [JsonProperty("d")]        
        public string Description { get; set; }

        /// <summary>
        /// A boolean to control if the header is still active
        /// </summary>
        [JsonProperty("a")]        
        public bool Active { get; set; }

        /// <summary>
        /// Active BG - Color of the header activity
        /// </summary>
        [JsonIgnore]
        public object ActiveBG
        {
            get
            {
                // Needs a running Application with both colour keys in its resources. A missing
                // key throws rather than returning null.
                if (Active)
                {
                    return Application.Current.Resources["ObbezoGreen"];
                }
                else
                {
                    return Application.Current.Resources["ObbezoGrey"];
                }
            }
        }

        /// <summary>
        /// Current Local Time of the Phone
        /// </summary>
        [JsonProperty("ct")]        
        public DateTime CurrentTime { get; set; }

        /// <summary>
        /// Current Time Header is Active
        /// Calculated by taking the Current Local Time - Current Time From Server
        /// </summary>
        [JsonIgnore]
        public string CurrentActiveTime
        {
            get
            {
                // Recomputed on every read. From 09:00:00 to 10:15:30 this gives 01:15:30, and hh
                // drops whole days, so 1 day 2:03:04 shows as 02:03:04.
                return String.Format("{0:hh\\:mm\\:ss}", DateTime.Now - CurrentTime);
            } 
        }

    }
}
