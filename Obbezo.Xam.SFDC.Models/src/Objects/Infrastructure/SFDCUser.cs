/*
 * Holds a user's account and licence details as received in JSON, with short keys mapped to
 * readable names; it is plain data with no behaviour.
 */
using System;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
    public class SFDCUser
    {
        [JsonProperty("id")]
        public string ID { get; set; }      // SFDC ID

        [JsonProperty("fn")]
        public string FullName { get; set; }

        [JsonProperty("en")]
        public string EmployeeNumber { get; set; }

        /// <summary>
        /// This flag and UserWorkToOnly are strings, so callers compare text rather than booleans.
        /// </summary>
        [JsonProperty("sfal")]
        public string ShopFloorAppLicensed { get; set; }

        [JsonProperty("li")]
        public string LicenseInfo { get; set; }

        /// <summary>
        /// If the JSON lacks either expiry date, that property stays at DateTime.MinValue.
        /// </summary>
        [JsonProperty("le")]
        public DateTime LicenseExpiry { get; set; }

        [JsonProperty("tli")]
        public string TALicenseInfo { get; set; }

        [JsonProperty("tle")]
        public DateTime TALicenseExpiry { get; set; }

        /// <summary>
        /// Held as a long, so leading zeros cannot be represented.
        /// </summary>
        [JsonProperty("pin")]
        public long PIN { get; set; }

        [JsonProperty("tag")]
        public string TAG { get; set; }

        [JsonProperty("roleID")]
        public long SiJcRoleID { get; set; }

        [JsonProperty("uwto")]
        public string UserWorkToOnly { get; set; }

    }
}
