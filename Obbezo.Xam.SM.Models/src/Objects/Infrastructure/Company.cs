using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// A company the web API serves; Number is the companyID sent with every request.
    /// </summary>
    public class Company
    {
        [JsonProperty("na")]
        public string Name { get; set; }
        [JsonProperty("no")]
        public int Number { get; set; }
    }

    /// <summary>
    /// The answer to the company list request. Companies stays null when the server sends none.
    /// </summary>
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
