/*
 * Describes a record with a settable decimal selected quantity, read-only serial status and serial
 * list strings, a traceable flag, and its stock item.
 */
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;

namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface IStockQuantityRecord
    {
        decimal QuantitySelected { get; set; }

        string SerialStatus { get; }

        string SerialList { get; }

        bool IsTraceable { get; }

        StockItem StockItem { get; }
    }
}
