/*
 * Bundles one operation with its works order and a list of operations in a single JSON response.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Objects;

namespace Obbezo.Sage200.SFDC.WebAPI.Models.Operations
{
    public class OperationDetails
    {
        [JsonProperty("op")]
        public Operation Operation { get; set; }

        [JsonProperty("wo")]
        public Obbezo.Xam.SFDC.Models.Objects.WorkOrder WorkOrder { get; set; }

        [JsonProperty("opl")]
        public List<Operation> OperationList { get; set; }
    }
}
