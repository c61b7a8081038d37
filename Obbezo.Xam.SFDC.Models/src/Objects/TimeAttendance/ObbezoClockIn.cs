/*
 * Plain clock-in record carrying an ID, user name and start time under short JSON keys.
 */
using System;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.TimeAttendance
{
    public class ObbezoClockIn
    {
        [JsonProperty("ciid")]
        public int ClockInID { get; set; }

        [JsonProperty("un")]
        public string UserName { get; set; }

        [JsonProperty("sd")]
        public DateTime StartDate { get; set; }
    }
}
