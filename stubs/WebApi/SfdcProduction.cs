// Stands in for the manufacturing side of the back office database as the shop floor app sees it:
// per company, the material lines and finished items of its works orders (the company's
// WorksOrders, shared with the operations in SfdcOperations.cs), the stock items with their
// warehouses, bins, serials and batches, and the change reasons of added lines. Loaded from the
// "Production" object of a company in the "SFDC" seed section. Records are kept in the JSON shape
// of the app's models ("_" fields are the server's own).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public sealed class SfdcProduction
    {
        public List<JObject> Warehouses { get; private set; }
        public List<JObject> StockItems { get; private set; }
        public List<JObject> BinItems { get; private set; }
        public List<JObject> TraceableItems { get; private set; }
        public List<JObject> ChangeReasons { get; private set; }
        /// <summary>The company's works orders.</summary>
        public List<JObject> WorksOrders { get; private set; }
        public List<JObject> Materials { get; private set; }

        internal static SfdcProduction Load(JObject company, List<JObject> worksOrders)
        {
            var data = company["Production"] as JObject ?? new JObject();
            List<JObject> Records(string key) => (data[key] as JArray ?? new JArray()).OfType<JObject>().ToList();

            return new SfdcProduction
            {
                Warehouses = Records("Warehouses"),
                StockItems = Records("StockItems"),
                BinItems = Records("BinItems"),
                TraceableItems = Records("TraceableItems"),
                ChangeReasons = Records("ChangeReasons"),
                WorksOrders = worksOrders,
                Materials = Records("Materials")
            };
        }

        #region Look-ups

        public JObject WorksOrder(long worksOrderID) =>
            WorksOrders.FirstOrDefault(w => w.Long("woid") == worksOrderID) ?? throw ApiError.NotFound($"Works order {worksOrderID} was not found.");

        public JObject StockItem(long stockItemID) =>
            StockItems.FirstOrDefault(s => s.Long("iid") == stockItemID) ?? throw ApiError.NotFound($"Stock item {stockItemID} was not found.");

        public JObject Warehouse(long warehouseID) =>
            Warehouses.FirstOrDefault(w => w.Long("whid") == warehouseID) ?? throw ApiError.NotFound($"Warehouse {warehouseID} was not found.");

        internal static bool IsComplete(JObject worksOrder) => string.Equals(worksOrder.Str("st"), "Complete", StringComparison.OrdinalIgnoreCase);

        /// <summary>The quantity of a bin item held by material allocations.</summary>
        private decimal AllocatedInBin(long binItemID) =>
            Materials.SelectMany(m => m.Objects("_AllocatedBins")).Where(a => a.Long("bid") == binItemID).Sum(a => a.Dec("aq"));

        #endregion

        #region Stock

        private JObject BinItem(long binItemID) => BinItems.FirstOrDefault(b => b.Long("bid") == binItemID);

        /// <summary>A bin item as the app reads it: its warehouse's name and the quantity allocated in it.</summary>
        public JObject BinItemWire(JObject binItem)
        {
            var bin = (JObject)binItem.DeepClone();
            bin["wn"] = Warehouses.FirstOrDefault(w => w.Long("whid") == binItem.Long("_WarehouseID"))?.Str("n");
            bin["aq"] = AllocatedInBin(binItem.Long("bid"));
            bin["cq"] = binItem.Dec("qis");
            return bin;
        }

        public JObject GetStockItem(long stockItemID) => StockItem(stockItemID);

        /// <summary>The stock items components can be drawn from and the reasons a line may be added for.</summary>
        public JObject GetMaterialDetails() => new JObject
        {
            ["sis"] = new JArray(StockItems.Where(s => s.Long("bit") == 0)),
            ["crs"] = new JArray(ChangeReasons)
        };

        /// <summary>The stock item whose code or one of its barcodes is given (any case); 0 when none is.</summary>
        public long GetStockItemByBarcode(string barcode)
        {
            var text = (barcode ?? "").Trim();
            return StockItems.FirstOrDefault(s => string.Equals(s.Str("c"), text, StringComparison.OrdinalIgnoreCase)
                                                  || s.Array("_Barcodes").Any(b => string.Equals((string)b, text, StringComparison.OrdinalIgnoreCase)))
                       ?.Long("iid") ?? 0;
        }

        /// <summary>
        /// The item's quantities per warehouse it is kept in: in stock, allocated and free (in
        /// stock less allocated).
        /// </summary>
        public JArray GetStockItemWarehouses(long stockItemID)
        {
            StockItem(stockItemID);
            return new JArray(BinItems.Where(b => b.Long("sid") == stockItemID).GroupBy(b => b.Long("_WarehouseID")).Select(g =>
            {
                var inStock = g.Sum(b => b.Dec("qis"));
                var allocated = g.Sum(b => AllocatedInBin(b.Long("bid")));
                return new JObject
                {
                    ["wid"] = stockItemID * 1000 + g.Key,
                    ["whid"] = g.Key,
                    ["sid"] = stockItemID,
                    ["n"] = Warehouse(g.Key).Str("n"),
                    ["qu"] = inStock,
                    ["ist"] = inStock,
                    ["al"] = allocated,
                    ["alb"] = allocated,
                    ["fst"] = inStock - allocated
                };
            }));
        }

        /// <summary>The bins of the item in the warehouse, by bin priority.</summary>
        public JArray GetBinItems(long stockItemID, long warehouseID)
        {
            StockItem(stockItemID);
            Warehouse(warehouseID);
            return new JArray(BinItems.Where(b => b.Long("sid") == stockItemID && b.Long("_WarehouseID") == warehouseID)
                .OrderBy(b => b.Long("bp")).Select(BinItemWire));
        }

        /// <summary>The bins of a finished item in the warehouse of that name.</summary>
        public JArray GetFinishedItemBinItems(long stockItemID, string warehouseName)
        {
            StockItem(stockItemID);
            var warehouse = Warehouses.FirstOrDefault(w => string.Equals(w.Str("n"), warehouseName, StringComparison.OrdinalIgnoreCase))
                            ?? throw ApiError.NotFound($"Warehouse '{warehouseName}' was not found.");
            return GetBinItems(stockItemID, warehouse.Long("whid"));
        }

        /// <summary>
        /// The serials or batches of the item in the named bin of the warehouse that are free, or
        /// allocated to one of the allocations given (a comma separated list).
        /// </summary>
        public JArray GetTraceableItems(long stockItemID, string binName, long warehouseID, string allocationIDs)
        {
            var stockItem = StockItem(stockItemID);
            var bin = BinItems.FirstOrDefault(b => b.Long("sid") == stockItemID && b.Long("_WarehouseID") == warehouseID && string.Equals(b.Str("n"), binName, StringComparison.OrdinalIgnoreCase))
                      ?? throw ApiError.NotFound($"Bin '{binName}' holds no {stockItem.Str("c")} in warehouse {warehouseID}.");
            var allocations = (allocationIDs ?? "").Split(',').Select(a => long.TryParse(a.Trim(), out var id) ? id : 0).Where(id => id > 0).ToList();

            return new JArray(TraceableItems.Where(t => t.Long("_BinItemID") == bin.Long("bid"))
                .Where(t => t.Dec("quav") > 0 || allocations.Contains(t.Long("_AllocationID")))
                .OrderBy(t => t.Date("rd")).ThenBy(t => t.Str("ser"))
                .Select(t => TraceableWire(t, stockItem, bin)));
        }

        private JObject TraceableWire(JObject traceable, JObject stockItem, JObject bin)
        {
            var t = (JObject)traceable.DeepClone();
            var allocated = traceable.Long("_AllocationID") > 0 ? (stockItem.Long("tt") == 1 ? 1m : traceable.Dec("qua")) : 0m;
            t["tbid"] = bin.Long("bid");
            t["bn"] = bin.Str("n");
            t["tte"] = stockItem.Long("tt");
            t["qua"] = allocated;
            t["qu"] = traceable.Dec("quav") + allocated;
            return t;
        }

        #endregion

        #region Material lines

        /// <summary>A material line with the free stock of its item in its warehouse.</summary>
        public JObject MaterialWire(JObject material)
        {
            var m = (JObject)material.DeepClone();
            var warehouse = GetStockItemWarehousesOrEmpty(material.Long("iid")).FirstOrDefault(w => w.Long("whid") == material.Long("whid"));
            m["fsq"] = warehouse?.Dec("fst") ?? 0;
            m["qr"] = 0;
            return m;
        }

        private IEnumerable<JObject> GetStockItemWarehousesOrEmpty(long stockItemID) =>
            StockItems.Any(s => s.Long("iid") == stockItemID) ? GetStockItemWarehouses(stockItemID).OfType<JObject>() : Enumerable.Empty<JObject>();

        /// <summary>The bins a material line's allocation is held in, with the quantity allocated in each.</summary>
        public JArray GetAllocatedBinItems(long worksOrderLineID)
        {
            var material = Material(worksOrderLineID);
            return new JArray(material.Objects("_AllocatedBins").Where(a => a.Dec("aq") > 0).Select(a =>
            {
                var bin = BinItemWire(BinItem(a.Long("bid")));
                bin["aq"] = a.Dec("aq");
                return bin;
            }));
        }

        private JObject Material(long worksOrderLineID) =>
            Materials.FirstOrDefault(m => m.Long("wolid") == worksOrderLineID) ?? throw ApiError.NotFound($"Works order line {worksOrderLineID} was not found.");

        private JObject OpenWorksOrder(long worksOrderID)
        {
            var worksOrder = WorksOrder(worksOrderID);
            if (IsComplete(worksOrder))
                throw ApiError.Rule($"Works order {worksOrder.Str("wono")} is complete.");
            return worksOrder;
        }

        /// <summary>
        /// Issues from a line's allocation: the quantity (no more than is allocated) leaves the
        /// allocated bins, the given bin first. The serials of a serial item are those allocated to
        /// the line unless the request names others.
        /// </summary>
        public void IssueAllocatedWorksOrderLine(JObject update)
        {
            OpenWorksOrder(update.Long("woid"));
            var material = Material(update.Long("wolid"));
            if (material.Long("woid") != update.Long("woid"))
                throw ApiError.Rule($"Line {material.Long("wolid")} is not on works order {update.Long("woid")}.");
            var quantity = update.Dec("mqu");
            if (quantity <= 0)
                throw ApiError.Rule("Quantity needs to be greater than zero.");
            if (quantity > material.Dec("qa"))
                throw ApiError.Rule($"Only {material.Dec("qa"):0.##} of {material.Str("it")} is allocated to this line.");

            var stockItem = StockItem(material.Long("iid"));
            var traceables = update.Objects("tra").ToList();
            if (stockItem.Long("tt") != 0 && traceables.Count == 0)
                traceables = TraceableItems.Where(t => t.Long("_AllocationID") == material.Long("alid") && material.Long("alid") > 0)
                    .Take(stockItem.Long("tt") == 1 ? (int)quantity : int.MaxValue)
                    .Select(t => new JObject { ["tid"] = t.Long("tid"), ["qu"] = stockItem.Long("tt") == 1 ? 1 : Math.Min(t.Dec("qua"), quantity) }).ToList();

            var remaining = quantity;
            foreach (var allocation in material.Objects("_AllocatedBins").OrderBy(a => a.Long("bid") == update.Long("bid") ? 0 : 1).ToList())
            {
                var take = Math.Min(remaining, allocation.Dec("aq"));
                if (take <= 0)
                    continue;
                var bin = BinItem(allocation.Long("bid"));
                allocation["aq"] = allocation.Dec("aq") - take;
                bin["qis"] = bin.Dec("qis") - take;
                remaining -= take;
            }

            if (stockItem.Long("tt") != 0)
                TakeTraceables(stockItem, traceables, quantity, material.Long("alid"));

            material["qa"] = material.Dec("qa") - quantity;
            material["qi"] = material.Dec("qi") + quantity;
        }

        /// <summary>
        /// Adds a component line to a works order for the reason given and issues it at once from
        /// the free stock of the warehouse (the bin given, else the bins by priority); a serial or
        /// batch item is issued from the serials or batches named. With a line given, the line's
        /// quantity is raised and issued instead.
        /// </summary>
        public long AddOrUpdateComponentWorksOrderLine(JObject update)
        {
            var worksOrder = OpenWorksOrder(update.Long("woid"));
            var stockItem = StockItem(update.Long("sid"));
            var warehouse = Warehouse(update.Long("wid"));
            var existing = update.Long("wolid") > 0 ? Material(update.Long("wolid")) : null;
            if (existing == null && !ChangeReasons.Any(r => r.Long("crid") == update.Long("crid")))
                throw ApiError.Rule("A reason is required to add a new component line.");

            var traceables = update.Objects("tra").ToList();
            var quantity = stockItem.Long("tt") == 0 ? update.Dec("mqu") : traceables.Sum(t => t.Dec("qu"));
            if (quantity <= 0)
                throw ApiError.Rule("Quantity needs to be greater than zero.");

            var bins = BinItems.Where(b => b.Long("sid") == stockItem.Long("iid") && b.Long("_WarehouseID") == warehouse.Long("whid"))
                .OrderBy(b => b.Long("bid") == update.Long("bid") ? 0 : 1).ThenBy(b => b.Long("bp")).ToList();
            if (update.Long("bid") > 0 && !bins.Any(b => b.Long("bid") == update.Long("bid")))
                throw ApiError.Rule($"Bin {update.Long("bid")} holds no {stockItem.Str("c")} in {warehouse.Str("n")}.");
            var free = bins.Sum(b => b.Dec("qis") - AllocatedInBin(b.Long("bid")));
            if (free < quantity)
                throw ApiError.Rule($"Only {free:0.##} of {stockItem.Str("c")} is free in {warehouse.Str("n")}.");

            if (stockItem.Long("tt") != 0)
            {
                var traceableBins = traceables.Select(t => TraceableItems.FirstOrDefault(i => i.Long("tid") == t.Long("tid"))?.Long("_BinItemID")).ToList();
                TakeTraceables(stockItem, traceables, quantity, 0);
                foreach (var group in traceables.Zip(traceableBins, (t, b) => (t, b)).GroupBy(x => x.b))
                    BinItem(group.Key ?? 0)["qis"] = BinItem(group.Key ?? 0).Dec("qis") - group.Sum(x => x.t.Dec("qu"));
            }
            else
            {
                var remaining = quantity;
                foreach (var bin in bins)
                {
                    var take = Math.Min(remaining, bin.Dec("qis") - AllocatedInBin(bin.Long("bid")));
                    if (take <= 0)
                        continue;
                    bin["qis"] = bin.Dec("qis") - take;
                    remaining -= take;
                }
            }

            if (existing != null)
            {
                existing["qu"] = existing.Dec("qu") + quantity;
                existing["qi"] = existing.Dec("qi") + quantity;
                return existing.Long("wolid");
            }

            var line = new JObject
            {
                ["wolid"] = Materials.NextId("wolid"),
                ["woid"] = worksOrder.Long("woid"),
                ["iid"] = stockItem.Long("iid"),
                ["alid"] = 0,
                ["it"] = stockItem.Str("c"),
                ["na"] = stockItem.Str("n"),
                ["whid"] = warehouse.Long("whid"),
                ["qu"] = quantity,
                ["qi"] = quantity,
                ["qa"] = 0,
                ["oq"] = 0,
                ["tid"] = stockItem.Long("tt"),
                ["bid"] = update.Long("bid"),
                ["lid"] = 1,
                ["_ChangeReasonID"] = update.Long("crid"),
                ["_Comment"] = update.Str("com"),
                ["_AllocatedBins"] = new JArray()
            };
            Materials.Add(line);
            return line.Long("wolid");
        }

        /// <summary>
        /// Takes the serials or batch quantities named out of stock: each must be of the item, and
        /// free or allocated to the allocation given; serials one each, and in all the quantity asked for.
        /// </summary>
        private void TakeTraceables(JObject stockItem, List<JObject> requested, decimal quantity, long allocationID)
        {
            var isSerial = stockItem.Long("tt") == 1;
            if (requested.Sum(t => isSerial ? 1 : t.Dec("qu")) != quantity)
                throw ApiError.Rule($"The {(isSerial ? "serial numbers" : "batches")} given do not make up the quantity of {quantity:0.##}.");
            if (requested.GroupBy(t => t.Long("tid")).Any(g => g.Count() > 1))
                throw ApiError.Rule("A serial or batch is given more than once.");

            var takes = requested.Select(r =>
            {
                var traceable = TraceableItems.FirstOrDefault(t => t.Long("tid") == r.Long("tid"));
                var bin = traceable == null ? null : BinItem(traceable.Long("_BinItemID"));
                if (bin == null || bin.Long("sid") != stockItem.Long("iid"))
                    throw ApiError.Rule($"{r.Str("ser") ?? r.Long("tid").ToString()} is not a serial or batch of {stockItem.Str("c")}.");
                var allocated = allocationID > 0 && traceable.Long("_AllocationID") == allocationID;
                var available = allocated ? (isSerial ? 1 : traceable.Dec("qua")) : traceable.Dec("quav");
                var take = isSerial ? 1 : r.Dec("qu");
                if (take > available)
                    throw ApiError.Rule($"{traceable.Str("ser")} has only {available:0.##} available.");
                return (traceable, allocated, take);
            }).ToList();

            foreach (var (traceable, allocated, take) in takes)
            {
                if (allocated && isSerial)
                    traceable.Remove("_AllocationID");
                else if (allocated)
                    traceable["qua"] = traceable.Dec("qua") - take;
                else
                    traceable["quav"] = traceable.Dec("quav") - take;
            }
        }

        #endregion

        #region Finished items

        /// <summary>
        /// Books finished items of a works order into a bin of its finished goods warehouse (the
        /// bin named, else the works order's finished item bin, else the item's first bin). A serial
        /// item needs a new serial number for each one, a batch item batches that make up the
        /// quantity; they go into stock in that bin. Marked complete, the works order is complete
        /// once all its quantity is booked.
        /// </summary>
        public void PostFinishedItems(JObject item)
        {
            var worksOrder = OpenWorksOrder(item.Long("woid"));
            var quantity = item.Dec("qty");
            if (quantity <= 0)
                throw ApiError.Rule("Quantity needs to be greater than zero.");

            var stockItem = StockItem(worksOrder.Long("fisi"));
            var warehouse = Warehouses.FirstOrDefault(w => string.Equals(w.Str("n"), worksOrder.Str("whf"), StringComparison.OrdinalIgnoreCase))
                            ?? throw ApiError.Rule($"Works order {worksOrder.Str("wono")} has no finished goods warehouse.");
            var binName = !string.IsNullOrEmpty(item.Str("bn")) ? item.Str("bn") : worksOrder.Str("fibn");
            var bins = BinItems.Where(b => b.Long("sid") == stockItem.Long("iid") && b.Long("_WarehouseID") == warehouse.Long("whid")).OrderBy(b => b.Long("bp")).ToList();
            var bin = string.IsNullOrEmpty(binName) ? bins.FirstOrDefault() : bins.FirstOrDefault(b => string.Equals(b.Str("n"), binName, StringComparison.OrdinalIgnoreCase));
            if (bin == null)
                throw ApiError.Rule($"Bin '{binName}' does not hold {stockItem.Str("c")} in {warehouse.Str("n")}.");

            var serials = item.Objects("serial").ToList();
            if (stockItem.Long("tt") == 1)
            {
                var numbers = serials.Select(s => (s.Str("ser") ?? "").Trim()).ToList();
                if (numbers.Count != quantity || numbers.Any(string.IsNullOrEmpty))
                    throw ApiError.Rule($"{quantity:0.##} serial numbers are required to book in {stockItem.Str("c")}.");
                var twice = numbers.FirstOrDefault(n => numbers.Count(x => string.Equals(x, n, StringComparison.OrdinalIgnoreCase)) > 1);
                if (twice != null)
                    throw ApiError.Rule($"Serial number {twice} is given more than once.");
                var taken = numbers.FirstOrDefault(n => TraceableItems.Any(t => string.Equals(t.Str("ser"), n, StringComparison.OrdinalIgnoreCase)
                                                                                && BinItem(t.Long("_BinItemID"))?.Long("sid") == stockItem.Long("iid")));
                if (taken != null)
                    throw ApiError.Rule($"Serial number {taken} already exists for {stockItem.Str("c")}.");
                foreach (var number in numbers)
                    TraceableItems.Add(new JObject { ["tid"] = TraceableItems.NextId("tid"), ["_BinItemID"] = bin.Long("bid"), ["ser"] = number, ["quav"] = 1 });
            }
            else if (stockItem.Long("tt") == 2)
            {
                if (serials.Count == 0 || serials.Sum(s => s.Dec("qs")) != quantity || serials.Any(s => string.IsNullOrWhiteSpace(s.Str("ser"))))
                    throw ApiError.Rule($"Batches making up {quantity:0.##} are required to book in {stockItem.Str("c")}.");
                foreach (var batch in serials)
                {
                    var existing = TraceableItems.FirstOrDefault(t => t.Long("_BinItemID") == bin.Long("bid") && t.Str("ser") == batch.Str("ser").Trim());
                    if (existing != null)
                        existing["quav"] = existing.Dec("quav") + batch.Dec("qs");
                    else
                        TraceableItems.Add(new JObject { ["tid"] = TraceableItems.NextId("tid"), ["_BinItemID"] = bin.Long("bid"), ["ser"] = batch.Str("ser").Trim(), ["quav"] = batch.Dec("qs") });
                }
            }

            bin["qis"] = bin.Dec("qis") + quantity;
            worksOrder["fib"] = worksOrder.Dec("fib") + quantity;
            if (item.Bool("cpe") && worksOrder.Dec("fib") >= worksOrder.Dec("fiq"))
                worksOrder["st"] = "Complete";
        }

        #endregion
    }
}
