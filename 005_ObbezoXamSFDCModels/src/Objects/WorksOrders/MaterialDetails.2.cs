using Obbezo.API.Sage200.WebAPI.Models.WorksOrders;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.WorksOrders
{
    /// <summary>
    /// The numeric values are used as the int traceableType in stock warehouse queries.
    /// </summary>
    public enum TraceableType
    {
        NonTraceable = 0,
        Serial = 1,
        Batch = 2
    }

    /// <summary>
    /// Explicit values; keep them stable because the numbers are exchanged as ints.
    /// </summary>
    public enum BOMItemType
    {
        Component = 0,
        StockedBuiltItem = 1,
        PhantomBuiltItem = 2,
        BuiltorBought = 3
    }
}
