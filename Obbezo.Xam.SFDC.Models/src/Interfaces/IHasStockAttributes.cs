/*
 * Describes a record carrying stock attributes: a read-only identification number and stock item,
 * plus a settable alternate reference, optional use-by and sell-by dates, and an observable
 * collection of batch attributes.
 */
using System;
using System.Collections.ObjectModel;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.Models.Stock;

namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface IHasStockAttributes
    {
        string IdentificationNo { get; }

        string AlternateReference { get; set; }

        DateTime? UseByDate { get; set; }

        DateTime? SellByDate { get; set; }

        ObservableCollection<TraceItemBatchAttribute> TraceItemBatchAttributes { get; set; }

        StockItem StockItem { get; }
    }
}
