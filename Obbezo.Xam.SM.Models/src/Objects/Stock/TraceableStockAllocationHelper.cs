using System.Collections.Generic;
using System.Linq;
using Obbezo.Xam.SM.Models.Objects.Interfaces;

namespace Obbezo.Xam.SM.Models.Objects.Stock
{
    /// <summary>
    /// Lists the serials or batches of a warehouse level that can be picked.
    /// </summary>
    public class TraceableStockAllocationHelper
    {
        public enum IncludeAllocatedEnum
        {
            /// <summary>
            /// Only numbers with stock that no case holds.
            /// </summary>
            UnallocatedOnly,
            All
        }

        private readonly ILocalRepository repo;

        public TraceableStockAllocationHelper(ILocalRepository repo)
        {
            this.repo = repo;
        }

        /// <summary>
        /// The level's serials (those it came with, as another warehouse's level read from the
        /// server does, else the stored ones) with nothing selected yet; an unallocated-only list
        /// offers just the free quantity of each.
        /// </summary>
        public List<WarehouseTraceableItem> GetSerials(WarehouseItemLevel level, IncludeAllocatedEnum include, string caseNumber)
        {
            var serials = level.Serials?.ToList() ?? repo.QueryList<WarehouseTraceableItem>(c => c.WarehouseItemID == level.WarehouseItemID);
            foreach (var serial in serials)
                serial.QuantitySelected = 0;
            if (include == IncludeAllocatedEnum.UnallocatedOnly)
                serials = serials.Where(c => c.QuantityInStock - c.QuantityAllocated > 0).ToList();
            return serials;
        }
    }
}
