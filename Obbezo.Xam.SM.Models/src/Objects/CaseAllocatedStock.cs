/*
 * Records a quantity of one stock item allocated to a case appointment. It is stored as a SQLite
 * row keyed by its allocation ID and linked by foreign keys to the stock item and to a stock
 * transfer item. The status enum drives two values that are neither stored nor serialized: whether
 * the stock has been actioned, and its display text. The nested comparer lets LINQ set operations
 * such as Distinct treat allocations that share an ID as one.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obbezo.Xam.SM.Models.Objects
{
    public class CaseAllocatedStock : Obbezo.Xam.SM.Models.Objects.Interfaces.ISearchable<CaseAllocatedStock>
    {


        /// <summary>
        /// Waiting states run from 0 to 6, and the states that follow use on the stock run from
        /// 101. HasBeenActioned treats exactly those four values from 101 as actioned.
        /// </summary>
        public enum Statuss
        {
            Ready = 0,
            Unallocated = 1,
            AwaitingDespatch = 2,
            OnOrder = 3,
            AwaitingAllocation = 4,
            Picking = 5,
            InTransit = 6,
            Used = 101,
            KeptInVehicle = 102,
            ReturnToWarehouse = 103,
            IssueReturn = 104,
        }

        public class CaseAllocatedStockComparer : IEqualityComparer<CaseAllocatedStock>
        {
            public Boolean Equals(CaseAllocatedStock x, CaseAllocatedStock y)
            {
                // Equality rests only on the ID. Two allocations that both lack an ID compare
                // equal, because nullable equality treats two nulls as equal, and both hash to 0.
                return x.CaseAllocatedStockID.Equals(y.CaseAllocatedStockID);
            }

            public int GetHashCode(CaseAllocatedStock obj)
            {
                return obj.CaseAllocatedStockID.GetHashCode();
            }

        }

        public CaseAllocatedStock()
        {


        }
        [PrimaryKey]
        public int? CaseAllocatedStockID { get; set; }
        [ForeignKey(typeof(Obbezo.Xam.SM.Models.Objects.Stock.StockItem))]
        public long StockItemID { get; set; }
        public string GUID { get; set; }
        public decimal Quantity { get; set; }
        public long SiSMCaseID { get; set; }
        public long ObbezoAppointmentID { get; set; }
        public long AppointmentNumberForCase { get; set; }
        public long SiJcEmpID { get; set; }
        public long UsageWarehouseID { get; set; }
        public String BillingNote { get; set; }
        [ForeignKey(typeof(StockTransferItem))]
        public long StockTransferItemID { get; set; }
        public CaseAllocatedStock.Statuss Status { get; set; }
        [JsonIgnore]
        [Ignore]
        public bool HasBeenActioned
        {
            get
            {
                return Status == Statuss.Used || Status == Statuss.IssueReturn || Status == Statuss.KeptInVehicle || Status == Statuss.ReturnToWarehouse;
            }
        }
        [JsonIgnore]
        [Ignore]
        public string StatusText
        {
            get
            {
                // Each enum value has its own text. Any other stored number falls to an empty
                // string rather than throwing. KeptInVehicle is shown as "Kept on Vehicle".
                switch (Status)
                {
                    case Statuss.AwaitingAllocation: return "Awaiting Allocation";
                    case Statuss.AwaitingDespatch: return "Awaiting Despatch";
                    case Statuss.InTransit: return "In Transit";
                    case Statuss.IssueReturn: return "Issue Return";
                    case Statuss.KeptInVehicle: return "Kept on Vehicle";
                    case Statuss.OnOrder: return "On Order";
                    case Statuss.Picking: return "Picking";
                    case Statuss.Ready: return "Ready";
                    case Statuss.ReturnToWarehouse: return "Return to Warehouse";
                    case Statuss.Unallocated: return "Unallocated";
                    case Statuss.Used: return "Used";
                    default: return "";

                }
            }
        }
        public bool IsMine { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// Loaded with the row's children but left out of JSON. ReadOnly stops a save with children
        /// from rewriting StockTransferItemID from this object.
        /// </summary>
        [JsonIgnore]
        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        public StockTransferItem StockTransferItem { get; set; }
        [SQLiteNetExtensions.Attributes.OneToMany]
        public List<Stock.CaseAllocatedTraceableItem> Serials { get; set; }
        /// <summary>
        /// ReadOnly likewise keeps StockItemID as the source of the link when the row is saved with
        /// children.
        /// </summary>
        [JsonIgnore]
        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        public Stock.StockItem StockItem { get; set; }
        [JsonIgnore]
        public Func<CaseAllocatedStock, string, bool> SearchFunction
        {
            get
            {
                return (item, filter) =>
                {
                    return false;
                };
            }
        }
    }
}
