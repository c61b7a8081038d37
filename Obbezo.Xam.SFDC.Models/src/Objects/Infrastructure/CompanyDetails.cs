/*
 * Holds an authentication flag, a message and a list of Company entries, each read from a short
 * JSON key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
    public class CompanyDetails
    {
        [JsonProperty("au")]
        public bool Authenticated { get; set; }
        [JsonProperty("me")]
        public string Message { get; set; }
        [JsonProperty("co")]
        public List<Company> Companies { get; set; }
    }
}
