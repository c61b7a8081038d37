using System.Collections.Generic;
using System.Linq;
using Obbezo.Xam.SM.Models.Objects.Stock;

namespace Obbezo.Xam.SM.Models.Objects.Masterdata
{
    /// <summary>
    /// A case allocation of warehouse stock together with the warehouse rows of its serials.
    /// </summary>
    public class WarehouseAllocationWithHydratedSerials
    {
        public WarehouseAllocationWithHydratedSerials(IEnumerable<WarehouseTraceableItem> serials, CaseAllocatedStock allocation)
        {
            Serials = serials?.ToList() ?? new List<WarehouseTraceableItem>();
            Allocation = allocation;
        }

        public CaseAllocatedStock Allocation { get; }

        public List<WarehouseTraceableItem> Serials { get; }
    }
}
