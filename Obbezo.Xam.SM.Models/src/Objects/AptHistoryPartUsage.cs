/*
 * A part used on a past appointment, with its code, name and quantity read from short JSON keys.
 * Quantity is a decimal, so fractional amounts are allowed.
 */
using Newtonsoft.Json;
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace Obbezo.Xam.SM.Models.Objects
{
    public class AptHistoryPartUsage
    {
        [JsonProperty("c")]
        public string Code { get; set; }
        [JsonProperty("n")]
        public string Name { get; set; }
        [JsonProperty("q")]
        public decimal Quantity { get; set; }
    }
}
