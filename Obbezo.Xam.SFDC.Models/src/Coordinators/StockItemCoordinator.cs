/*
 * Fetches one stock item from the data service, wrapping the call in a caller-supplied load
 * handler labelled "Loading Stock Item".
 */
using static Obbezo.Xam.SFDC.Models.Classes.Extensions;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using System;
using System.Threading.Tasks;

namespace Obbezo.Xam.SFDC.Models.Coordinators
{
    public class StockItemCoordinator : DataCoordinator
    {
        public StockItemCoordinator(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler) { }

        public async Task<StockItem> GetStockItem(long stockItemID, LoadActionHandler LoadAction)
        {
            StockItem StockItem = null;
            // The result stays null if the handler never runs the callback or the fetch fails
            // before the assignment.
            await LoadAction(async () =>
            {
                StockItem = await DataService.GetStockItem(stockItemID);
            }
            , "Loading Stock Item");
            return StockItem;
        }
    }
}
