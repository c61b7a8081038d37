using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obbezo.Xam.SM.Models.Objects.Stock.Responses
{
    /// <summary>
    /// The stock of a warehouse: the items and their levels. The engineer's warehouse download
    /// names them Items and Lots; the warehouse queries name them StockItems and
    /// WarhouseItemLevels; both fill the same lists.
    /// </summary>
    public class GetWHItemsResponse
    {
        public List<StockItem> StockItems { get; set; } = new List<StockItem>();

        public List<WarehouseItemLevel> WarhouseItemLevels { get; set; } = new List<WarehouseItemLevel>();

        public List<StockItem> Items
        {
            get => StockItems;
            set => StockItems = value;
        }

        public List<WarehouseItemLevel> Lots
        {
            get => WarhouseItemLevels;
            set => WarhouseItemLevels = value;
        }

        /// <summary>
        /// When the server last changed the stock sent.
        /// </summary>
        public DateTime last_update { get; set; }
    }

    /// <summary>
    /// How much stock the change-based download fetches.
    /// </summary>
    public enum StockDownloadConfiguration
    {
        None = 0,
        StockOnHand = 1,
        StockOnHandNoItems = 2,
        AllItems = 3
    }

    /// <summary>
    /// The kinds of object a user role can enable.
    /// </summary>
    public enum ObjectTypes
    {
        Address = 0,
        Site = 1,
        Case = 2,
        StockItem = 3
    }

    // Rows of the change-based download (UnitOfWork.LazyOnlineUpdate), whose tables this app's
    // repository does not create.

    public class Address
    {
        public long AddressID { get; set; }
        public string Line1 { get; set; }
        public string PostCode { get; set; }
    }

    public class AddressChangesResponse
    {
        public DateTime LastUpdate { get; set; }
        public List<Address> Addresses { get; set; } = new List<Address>();
    }

    public class Site
    {
        public long SiteID { get; set; }
        public string Name { get; set; }
    }

    public class SiteUpdates
    {
        public List<Site> Sites { get; set; } = new List<Site>();
    }

    public class ExternalIdentifier
    {
        public long ExternalIdentifierID { get; set; }
        public string Identifier { get; set; }
    }

    /// <summary>
    /// A recent stock transaction.
    /// </summary>
    public class Transaction
    {
        public long TransactionID { get; set; }
        public long StockItemID { get; set; }
        public decimal Quantity { get; set; }
        public DateTime Date { get; set; }
    }
}
