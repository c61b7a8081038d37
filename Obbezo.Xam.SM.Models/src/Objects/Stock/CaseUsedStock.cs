using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects.Stock
{
    /// <summary>
    /// Stock the engineer used on a case, optionally against one piece of its equipment.
    /// </summary>
    public class CaseUsedStock
    {
        [PrimaryKey, AutoIncrement]
        public long CaseUsedStockID { get; set; }

        [ForeignKey(typeof(CaseModel))]
        public long SiSMCaseID { get; set; }

        public long ObbezoAppointmentID { get; set; }

        [ForeignKey(typeof(CaseEquipment))]
        public long EquipmentCaseID { get; set; }

        [JsonIgnore]
        [ManyToOne(ReadOnly = true)]
        public CaseEquipment CaseEquipment { get; set; }

        [ForeignKey(typeof(StockItem))]
        public long StockItemID { get; set; }

        [JsonIgnore]
        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        public StockItem StockItem { get; set; }

        public decimal Quantity { get; set; }

        /// <summary>
        /// Free text describing the part when it is not a catalogue item.
        /// </summary>
        public string FTDescription { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public List<CaseUsedTraceableItem> Serials { get; set; }

        /// <summary>
        /// The used item's code, heading the part in lists.
        /// </summary>
        [Ignore, JsonIgnore]
        public string Title => StockItem?.Code;

        /// <summary>
        /// The serial or batch numbers used, e.g. "S1, S2"; empty when there are none.
        /// </summary>
        [Ignore, JsonIgnore]
        public string SerialList => string.Join(", ", (Serials ?? new List<CaseUsedTraceableItem>()).Select(c => c.IdentificationNo));
    }
}
