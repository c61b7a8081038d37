/*
 * Models a stock transfer and its line items as SQLite tables, each item pointing back to its
 * transfer through StockTransferID, with the transfer's item list read and inserted along with it.
 * Display helpers derive a status label, a list of distinct case numbers and a single date for the
 * transfer, and the label-free ones feed the search predicate exposed through ISearchable. Each
 * item also carries its stock item, loaded on read, and a list of traceable serials read and
 * inserted with the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.Common.Models.Classes;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Objects.Interfaces;

namespace Obbezo.Xam.SM.Models.Objects
{
    public class StockTransfer : ISearchable<StockTransfer>
    {
        [PrimaryKey]
        public long StockTransferID { get; set; }
        public string Reference { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public Statuses Status { get; set; }
        public DateTime CreationDate { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public List<StockTransferItem> Items { get; set; }
        public DateTime? RequiredDate { get; set; }
        public DateTime? DespatchedDate { get; set; }

        [Ignore, JsonIgnore]
        public string StatusText
        {
            get
            {
                // New, Picking and ExternalPicking all show the same label; Unset, or any number
                // not listed in the enum, falls to the empty default.
                switch (Status)
                {
                    case Statuses.New:
                    case Statuses.Picking:
                    case Statuses.ExternalPicking:
                        return "Not despatched";
                    case Statuses.Despatched:
                        return "Despatched";
                    case Statuses.Received:
                        return "Received";
                    default:
                        return "";
                }
            }
        }

        [Ignore]
        [JsonIgnore]

        public string CaseList
        {
            get
            {
                // Case numbers equal to "-" are dropped and repeats removed, so items with "C1",
                // "-", "C2", "C1" give "C1, C2"; Items must be loaded, as a null list throws here.
                var CaseList = Items.Select(c => c.CaseNumber).Where(c => c != "-");
                if (CaseList.Count() > 0)
                {
                    return String.Join(", ", CaseList.Distinct().ToArray());
                }

                return "";
            }
        }

        [Ignore]
        [JsonIgnore]
        public DateTime RelevantDate
        {
            get
            {
                // The first non-null date wins: no required date but a despatched date yields the
                // despatched date, and with neither the creation date is used.
                return RequiredDate ?? DespatchedDate ?? CreationDate;
            }
        }

        [Ignore, JsonIgnore]
        public Func<StockTransfer, string, bool> SearchFunction => (item, filter) => filter.ContainedByCaseInsensitive(Reference, CaseList, From);

        /// <summary>
        /// Stored as integers; Unset is 0, so an uninitialised status reads as Unset.
        /// </summary>
        public enum Statuses
        {
            Unset = 0,
            New = 10,
            Picking = 20,
            ExternalPicking = 30,
            Despatched = 40,
            Received = 50
        }
    }

    public class StockTransferItem
    {
        [PrimaryKey]
        public long ObbezoStockTransferItemID { get; set; }

        [ForeignKey(typeof(StockTransfer))]
        public long StockTransferID { get; set; }

        [ForeignKey(typeof(Stock.StockItem))]
        public long StockItemID { get; set; }

        public long AllocationID { get; set; }

        public bool IsSM { get; set; }

        public string CaseNumber { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.CascadeRead, ReadOnly = true), JsonIgnore]
        public Stock.StockItem StockItem { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.None, ReadOnly = true), JsonIgnore]
        public StockTransfer StockTransfer { get; set; }

        /// <summary>
        /// Serials are read and inserted together with the item, in the same way as the transfer's
        /// own item list.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public List<Stock.StockTransferTraceableItem> Serials { get; set; }

        public decimal Quantity { get; set; }
    }
}
