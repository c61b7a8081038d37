/*
 * The JSON state of an operation's current activity: its activity and transaction IDs, active and
 * rework flags, its start time, any operations started together, the machine reference and the
 * server's current time.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obbezo.Xam.SFDC.Models;

namespace Obbezo.Sage200.SFDC.WebAPI.Models
{
    public class OperationActivity
    {
        [JsonProperty("caid")]
        public long CurrentActivityID { get; set; }

        [JsonProperty("ctid")]
        public long CurrentTransactionID { get; set; }

        [JsonProperty("ia")]
        public bool IsActive { get; set; }

        [JsonProperty("ir")]
        public bool IsRework { get; set; }

        [JsonProperty("sd")]
        public DateTime StartDate { get; set; }

        [JsonProperty("msl")]
        public List<Operation> MultiStartList { get; set; }

        [JsonProperty("mr")]
        public string MachineReference { get; set; }

        [JsonProperty("cst")]
        public DateTime CurrentServerTime { get; set; }

    }
}
