/*
 * Keeps local stock records in step with part usage through the injected local repository. One
 * method reverses an unsynced part usage: it returns the used quantity and serials to the local
 * warehouse level, then deletes the usage and its sync entry in a single transaction. The other
 * makes sure a stock item and its warehouse level exist locally before wrapping that level for the
 * caller.
 */
using System;
using System.Linq;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;

namespace Obbezo.Xam.SM.Models.Coordinators
{
    public class StockCoordinator:IStockCoordinator
    {
        /// <summary>
        /// Every query and write in this class goes through this repository.
        /// </summary>
        Objects.Interfaces.ILocalRepository LocalRepo;
        
        public StockCoordinator(Objects.Interfaces.ILocalRepository repo)
        {
            LocalRepo = repo;
        }

        public void RemoveUnSyncedPartUsage(SyncItem syncItem, CaseUsedStock usedStock)
        {
            try
            {
                var warehouseItem = LocalRepo.SingleOrDefault<WarehouseItemLevel>(c => c.StockItemID == usedStock.StockItemID, true);
                using (var transaction = LocalRepo.SpawnTransactionContext())
                {
                    // When no warehouse level is found, no quantities are restored, but the usage
                    // and its sync entry are still deleted below.
                    if (warehouseItem != null)
                    {
                        // Puts the used quantity back into free stock, e.g. free 3 plus used 2
                        // gives 5.
                        warehouseItem.FreeStockQuantity += usedStock.Quantity;
                        transaction.Update(warehouseItem, false);



                        if (usedStock.Serials!=null && usedStock.Serials.Count > 0)
                        {
                            foreach (var serial in usedStock.Serials)
                            {
                                // Serials are matched by IdentificationNo. A matching warehouse
                                // serial gets its used quantity added back; otherwise a new serial
                                // is inserted with the used serial's values under this warehouse
                                // item.
                                var whSerial =
                                    warehouseItem.Serials.FirstOrDefault(c =>
                                        c.IdentificationNo == serial.IdentificationNo);
                                if(whSerial != null)
                                {
                                    whSerial.QuantityInStock += serial.QuantityInStock;
                                    transaction.Update(whSerial, false);
                                }
                                else
                                {
                                    var newSerial = new WarehouseTraceableItem()
                                    {
                                        IdentificationNo = serial.IdentificationNo,
                                        QuantityInStock =serial.QuantityInStock,
                                        QuantitySelected =serial.QuantitySelected,
                                        TraceableBinItemID = serial.TraceableBinItemID,
                                        TraceableItemID = serial.TraceableItemID,
                                        WarehouseItemID = warehouseItem.WarehouseItemID
                                    };

                                    transaction.Insert(newSerial, true);

                                }
                               
                            }
                        }
                    }


                    // These deletes run in the same transaction as the restored quantities, so all
                    // of these changes are committed together.
                    transaction.DeleteByID(syncItem);
                    transaction.DeleteByID(usedStock);

                    transaction.CommitTransaction();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public WarehouseItem LocalWareHouseItemCheck(StockItem stockitem)
        {
            // Inserts the stock item only when no local row has its ID, so repeat calls don't
            // duplicate it.
            if (LocalRepo.QueryCount<StockItem>(c => c.StockItemID == stockitem.StockItemID) == 0)
            {
                LocalRepo.Insert(stockitem, true);
            };

            var localWarehouseItem = LocalRepo.SingleOrDefault<WarehouseItemLevel>(c => c.StockItemID == stockitem.StockItemID, true);

            if (localWarehouseItem == null)
            {

                // A new level starts with zero free and allocated stock in the current logged-in
                // user's warehouse.
                localWarehouseItem = new WarehouseItemLevel() { StockItem = stockitem, FreeStockQuantity = 0, StockItemID = stockitem.StockItemID, AllocatedQuantity = 0,WarehouseID = SMAppContext.Instance.CurrentUserLogin.WarehouseID };
                LocalRepo.Insert(localWarehouseItem, true);
            }

            // WarehouseID is read from the level, so an existing level keeps its own warehouse.
            return new WarehouseItem()
            {
                WarehouseID = localWarehouseItem.WarehouseID,
                WarehouseItemLevel = localWarehouseItem
            };
        }

        
    }




}
