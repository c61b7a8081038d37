using System;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using SQLite;

namespace Obbezo.Xam.SM.Models.Objects.Stock
{
    /// <summary>
    /// A stock item of the catalogue; its traceable type says whether each unit carries a serial
    /// or batch number.
    /// </summary>
    public class StockItem : ISearchable<StockItem>
    {
        public enum ObbezoTraceableType
        {
            Not_Traceable = 0,
            Serial = 1,
            Batch = 2
        }

        [PrimaryKey]
        public long StockItemID { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public ObbezoTraceableType TraceableType { get; set; }

        [Ignore, JsonIgnore]
        public Func<StockItem, string, bool> SearchFunction => (item, filter) =>
            string.IsNullOrEmpty(filter)
            || (Code?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
            || (Name?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
    }
}
