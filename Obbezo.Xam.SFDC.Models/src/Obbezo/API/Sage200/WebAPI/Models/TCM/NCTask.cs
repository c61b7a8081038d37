/*
 * The payload for a non-conformance task in short JSON keys: module type, summary, the submitting
 * and assigned user IDs, submission time, the work order and operation concerned, free-text
 * details, and attribute lists that include the chosen type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obbezo.API.Sage200.WebAPI.Models.TCM
{
    public class NCTask
    {
        [JsonProperty("mt")]
        public string ModuleType { get; set; }

        [JsonProperty("s")]
        public string Summary { get; set; }
        
        [JsonProperty("uid")]
        public long UserID { get; set; }

        [JsonProperty("auid")]
        public long AssignedUserID { get; set; }

        [JsonProperty("ds")]
        public DateTime DateSubmitted { get; set; }

        [JsonProperty("woid")]
        public long WorkOrderID { get; set; }

        [JsonProperty("oid")]
        public long OperationID { get; set; }

        /// <summary>
        /// An attribute list whose SelectedValue gives the chosen kind of non-conformance.
        /// </summary>
        [JsonProperty("nct")]
        public NCAttributeList NCType { get; set; }

        [JsonProperty("ncd")]
        public string Details { get; set; }


        [JsonProperty("atl")]
        public List<NCAttributeList> NCAttributeLists { get; set; }
    }
}
