/*
 * Carries one activity on a works-order operation as JSON. It holds the IDs of the operation, its
 * job phase, stage and activity, the works order and line, and the current activity and
 * transaction. It also holds the user, the activity type as free text and its time, then
 * completion figures, rework details, a stop reason, a cost rate and a machine.
 */
using Newtonsoft.Json;
using System;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    public class OperationRequest
    {
        //Main Details
        [JsonProperty("opid")]
        public long SiOperationID { get; set; }
        [JsonProperty("jid")]
        public long SiJcJobID { get; set; }
        [JsonProperty("jpid")]
        public long SiJobPhaseID { get; set; }
        [JsonProperty("jsid")]
        public long SiJobStageID { get; set; }
        [JsonProperty("jaid")]
        public long SiJobActivityID { get; set; }
        [JsonProperty("woid")]
        public long SiWorksOrderID { get; set; }
        [JsonProperty("wolid")]
        public long SiWorksOrderLineID { get; set; }
        [JsonProperty("caid")]
        public long CurrentActivityID { get; set; }
        [JsonProperty("ctid")]
        public long CurrentTransactionID { get; set; }
        [JsonProperty("user")]
        public string UserName { get; set; }
        [JsonProperty("uid")]
        public string UserID { get; set; }
        [JsonProperty("at")]
        public string ActivityType { get; set; }
        /// <summary>
        /// Newtonsoft writes this in ISO 8601, with a time-zone part only when the value's Kind is
        /// Local or Utc.
        /// </summary>
        [JsonProperty("adt")]
        public DateTime ActivityDateTime { get; set; }        
        //Quantities       
        [JsonProperty("cqu")]
        public decimal QuantityComplete { get; set; }
        [JsonProperty("pcc")]
        public decimal PercentComplete { get; set; }
        /// <summary>
        /// A plain flag, and ReworkNotes is sent whatever its value.
        /// </summary>
        [JsonProperty("r")]
        public bool Rework { get; set; }
        [JsonProperty("rn")]
        public string ReworkNotes { get; set; }
        [JsonProperty("srid")]
        public long StopReasonID { get; set; }
        [JsonProperty("crid")]
        public int CostRateID { get; set; }
        [JsonProperty("smid")]
        public long ObbezoMachineID { get; set; }
        [JsonProperty("mr")]
        public string MachineReference { get; set; }
    }
}
