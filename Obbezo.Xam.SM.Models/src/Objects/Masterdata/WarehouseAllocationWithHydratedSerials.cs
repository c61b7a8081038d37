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

        public decimal Quantity => Allocation?.Quantity ?? 0;

        /// <summary>
        /// Where the allocated stock is, heading the allocation.
        /// </summary>
        public string Ref1 => string.IsNullOrEmpty(Allocation?.Location) ? "Case Allocation" : Allocation.Location;

        /// <summary>
        /// The visit the stock is allocated to with its state, e.g. "Visit 2 - Ready".
        /// </summary>
        public string Ref2WithType => $"Visit {Allocation?.AppointmentNumberForCase} - {Allocation?.StatusText}";

        /// <summary>
        /// The allocated serial or batch numbers, e.g. "S1, S2".
        /// </summary>
        public string SerialList => string.Join(", ", Serials.Where(c => c != null).Select(c => c.IdentificationNo));
    }
}
