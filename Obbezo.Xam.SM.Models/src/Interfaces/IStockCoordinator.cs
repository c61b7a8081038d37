/*
 * Declares a lookup of a stock item's local warehouse item, and the removal of unsynced used stock
 * tied to a sync item.
 */
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Stock;

namespace Obbezo.Xam.SM.Models.Interfaces
{
    public interface IStockCoordinator
    {
        WarehouseItem LocalWareHouseItemCheck(StockItem stockitem);
        void RemoveUnSyncedPartUsage(SyncItem syncItem, CaseUsedStock usedStock);
    }
}
