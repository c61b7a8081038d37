using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects.Equipment
{
    /// <summary>
    /// The kind of service equipment receives, with the service interval types whose equipment
    /// questions apply to it.
    /// </summary>
    public class ServiceType
    {
        [PrimaryKey]
        public long ServiceTypeID { get; set; }

        public string Name { get; set; }

        [TextBlob("ServiceTypeIntervalIDsBlobbed")]
        public List<long> ServiceTypeIntervalIDs { get; set; }

        [JsonIgnore]
        public string ServiceTypeIntervalIDsBlobbed { get; set; }
    }
}
