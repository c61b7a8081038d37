using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects.Stock
{
    /// <summary>
    /// How much of one stock item a warehouse holds: free stock that can be used, stock allocated
    /// to cases, and the serials or batches that make them up.
    /// </summary>
    public class WarehouseItemLevel : ISearchable<WarehouseItemLevel>
    {
        [PrimaryKey, AutoIncrement]
        public long WarehouseItemID { get; set; }

        public long WarehouseID { get; set; }

        [ForeignKey(typeof(StockItem))]
        public long StockItemID { get; set; }

        [JsonIgnore]
        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        public StockItem StockItem { get; set; }

        public decimal FreeStockQuantity { get; set; }

        public decimal AllocatedQuantity { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public List<WarehouseTraceableItem> Serials { get; set; }

        /// <summary>
        /// The case allocations of this item not yet used or returned, read from the local
        /// repository with their serials.
        /// </summary>
        [Ignore, JsonIgnore]
        public List<CaseAllocatedStock> Allocations =>
            AppContainer.Container.Resolve<ILocalRepository>()
                .QueryList<CaseAllocatedStock>(c => c.StockItemID == StockItemID, true)
                .Where(c => !c.HasBeenActioned)
                .ToList();

        [Ignore, JsonIgnore]
        public bool HasAllocations => AllocatedQuantity > 0;

        [Ignore, JsonIgnore]
        public Func<WarehouseItemLevel, string, bool> SearchFunction => (level, filter) =>
            StockItem?.SearchFunction(StockItem, filter) ?? string.IsNullOrEmpty(filter);
    }

    /// <summary>
    /// A warehouse and the level of one item in it.
    /// </summary>
    public class WarehouseItem
    {
        public long WarehouseID { get; set; }

        public WarehouseItemLevel WarehouseItemLevel { get; set; }
    }

    /// <summary>
    /// A warehouse stock can be taken from.
    /// </summary>
    public class Warehouse : ISearchable<Warehouse>
    {
        public long WarehouseID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        [JsonIgnore]
        public Func<Warehouse, string, bool> SearchFunction => (warehouse, filter) =>
            string.IsNullOrEmpty(filter)
            || (Name?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
            || (Description?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
    }
}
