/*
 * Declares an async delegate receiving a stock quantity selection and a list of traceable items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obbezo.Xam.SM.Models.Objects.Stock
{
    public delegate Task StockQuantityHandler(StockQuantitySelection newStock, List<TraceableItem> newSerials);
}
