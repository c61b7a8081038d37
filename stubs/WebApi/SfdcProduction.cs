// Stands in for the manufacturing side of the back office database as the shop floor app sees it:
// per company, the works orders with their operations and material lines, the stock items with
// their warehouses, bins, serials and batches, the change reasons of added lines and the users'
// operation activities. Loaded from the "Production" object of a company in the "SFDC" seed
// section. Records are kept in the JSON shape of the app's models ("_" fields are the server's own).
using System;
using System.Collections.Generic;
using System.Globalization;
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
        public List<JObject> WorksOrders { get; private set; }
        public List<JObject> Operations { get; private set; }
        public List<JObject> Materials { get; private set; }
        public List<JObject> OperationActivities { get; private set; }

        internal static SfdcProduction Load(JObject company)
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
                WorksOrders = Records("WorksOrders"),
                Operations = Records("Operations"),
                Materials = Records("Materials"),
                OperationActivities = Records("OperationActivities")
            };
        }

        #region Look-ups

        public JObject WorksOrder(long worksOrderID) =>
            WorksOrders.FirstOrDefault(w => w.Long("woid") == worksOrderID) ?? throw ApiError.NotFound($"Works order {worksOrderID} was not found.");

        public JObject StockItem(long stockItemID) =>
            StockItems.FirstOrDefault(s => s.Long("iid") == stockItemID) ?? throw ApiError.NotFound($"Stock item {stockItemID} was not found.");

        public JObject Warehouse(long warehouseID) =>
            Warehouses.FirstOrDefault(w => w.Long("whid") == warehouseID) ?? throw ApiError.NotFound($"Warehouse {warehouseID} was not found.");

        private static bool IsComplete(JObject worksOrder) => string.Equals(worksOrder.Str("st"), "Complete", StringComparison.OrdinalIgnoreCase);

        private static TimeSpan Time(JObject o, string key) => TimeSpan.TryParse(o.Str(key), CultureInfo.InvariantCulture, out var t) ? t : TimeSpan.Zero;

        private static string Hours(TimeSpan t) => ((decimal)t.TotalHours).ToString("0.##", CultureInfo.InvariantCulture);

        private static double Percent(double done, double total) => total > 0 ? Math.Round(done / total * 100, 2) : 0;

        /// <summary>The quantity of a bin item held by material allocations.</summary>
        private decimal AllocatedInBin(long binItemID) =>
            Materials.SelectMany(m => m.Objects("_AllocatedBins")).Where(a => a.Long("bid") == binItemID).Sum(a => a.Dec("aq"));

        #endregion

        #region Works orders

        /// <summary>
        /// A works order with the progress figures worked out from its operations and the hours
        /// booked on them.
        /// </summary>
        public JObject WorkOrderWire(JObject worksOrder)
        {
            var wo = (JObject)worksOrder.DeepClone();
            var operations = Operations.Where(o => o.Long("woid") == worksOrder.Long("woid")).ToList();
            var completed = operations.Count(o => o.Bool("cmp"));
            var estimated = operations.Aggregate(TimeSpan.Zero, (t, o) => t + Time(o, "et"));
            var actual = operations.Aggregate(TimeSpan.Zero, (t, o) => t + Time(o, "at"));

            wo["wotoc"] = operations.Count;
            wo["wococ"] = completed;
            wo["woocp"] = Percent(completed, operations.Count);
            wo["woocc"] = $"{completed}/{operations.Count}";
            wo["woeh"] = estimated.ToString();
            wo["woah"] = actual.ToString();
            wo["wohcp"] = Percent(actual.TotalHours, estimated.TotalHours);
            wo["wohcc"] = $"{Hours(actual)}/{Hours(estimated)} hrs";
            wo["woqc"] = worksOrder.Dec("fib");
            return wo;
        }

        /// <summary>An operation with its works order's number and name and its own progress figures.</summary>
        public JObject OperationWire(JObject operation)
        {
            var op = (JObject)operation.DeepClone();
            var worksOrder = WorksOrders.FirstOrDefault(w => w.Long("woid") == operation.Long("woid"));
            var estimated = Time(operation, "et");
            var actual = Time(operation, "at");

            op["won"] = worksOrder?.Str("wono");
            op["woname"] = worksOrder?.Str("won");
            op["pc"] = Percent((double)operation.Dec("qc"), (double)operation.Dec("tq"));
            op["woocp"] = op["pc"];
            op["woocc"] = $"{operation.Dec("qc"):0.##}/{operation.Dec("tq"):0.##}";
            op["wohcp"] = Percent(actual.TotalHours, estimated.TotalHours);
            op["wohcc"] = $"{Hours(actual)}/{Hours(estimated)} hrs";
            if (op["on"] == null)
                op["on"] = new JArray();
            return op;
        }

        private JArray OperationsOf(long worksOrderID) =>
            new JArray(Operations.Where(o => o.Long("woid") == worksOrderID).OrderBy(o => o.Long("sn")).Select(OperationWire));

        /// <summary>
        /// The works orders not yet complete, earliest due first, from the position given on
        /// (0 and 1 both start at the first).
        /// </summary>
        public JArray GetCurrentWorkOrders(int indexNo) =>
            new JArray(WorksOrders.Where(w => !IsComplete(w)).OrderBy(w => w.Date("wodd")).Skip(Math.Max(indexNo - 1, 0)).Select(WorkOrderWire));

        public JObject GetWorkOrder(long worksOrderID) => WorkOrderWire(WorksOrder(worksOrderID));

        /// <summary>The works order whose number is the text searched for (any case); an empty object (woid 0) when none is.</summary>
        public JObject FindWorksOrder(string search)
        {
            var text = (search ?? "").Trim();
            var worksOrder = WorksOrders.FirstOrDefault(w => string.Equals(w.Str("wono"), text, StringComparison.OrdinalIgnoreCase));
            return worksOrder == null ? new JObject() : WorkOrderWire(worksOrder);
        }

        /// <summary>A works order with its operations in sequence and its material lines.</summary>
        public JObject GetWorksOrderDetails(long worksOrderID)
        {
            var worksOrder = WorksOrder(worksOrderID);
            return new JObject
            {
                ["wo"] = WorkOrderWire(worksOrder),
                ["op"] = OperationsOf(worksOrderID),
                ["mat"] = new JArray(Materials.Where(m => m.Long("woid") == worksOrderID).Select(MaterialWire))
            };
        }

        /// <summary>
        /// The operations of a works order whose type starts with the filter (all when empty), and
        /// when a user is given, only those on that user's work-to list.
        /// </summary>
        public JArray GetWorksOrderOperations(long worksOrderID, string lineTypeFilter, long userID)
        {
            WorksOrder(worksOrderID);
            return new JArray(Operations.Where(o => o.Long("woid") == worksOrderID)
                .Where(o => string.IsNullOrEmpty(lineTypeFilter) || (o.Str("ot") ?? "").StartsWith(lineTypeFilter, StringComparison.OrdinalIgnoreCase))
                .Where(o => userID == 0 || o.Array("_UserIDs").Any(u => (string)u == userID.ToString()))
                .OrderBy(o => o.Long("sn")).Select(OperationWire));
        }

        #endregion

        #region Operations

        /// <summary>
        /// The operation whose barcode (or ID) is given with its works order and that works order's
        /// operations; an empty object when there is none.
        /// </summary>
        public JObject GetOperationByBarcode(string barcode)
        {
            var text = (barcode ?? "").Trim();
            var operation = Operations.FirstOrDefault(o => o.Str("id") == text)
                            ?? Operations.FirstOrDefault(o => long.TryParse(text, out var id) && o.Long("opid") == id);
            if (operation == null)
                return new JObject();
            return new JObject
            {
                ["op"] = OperationWire(operation),
                ["wo"] = WorkOrderWire(WorksOrder(operation.Long("woid"))),
                ["opl"] = OperationsOf(operation.Long("woid"))
            };
        }

        /// <summary>The unfinished operations on the user's work-to list, earliest due first.</summary>
        public JArray FindUserOperations(long userID) =>
            new JArray(Operations.Where(o => !o.Bool("cmp") && o.Array("_UserIDs").Any(u => (string)u == userID.ToString()))
                .Where(o => WorksOrders.Any(w => w.Long("woid") == o.Long("woid") && !IsComplete(w)))
                .OrderBy(o => o.Date("dd")).Select(OperationWire));

        private IEnumerable<JObject> OpenActivities(long userID) =>
            OperationActivities.Where(a => a.Date("_End") == null && a.Str("_UserID") == userID.ToString());

        public int GetActiveCount(long userID) => OpenActivities(userID).Count();

        /// <summary>
        /// The operations the user has started and not yet stopped, each with its works order's
        /// details, its barcode and the activity's start.
        /// </summary>
        public JArray GetUserActivity(long userID)
        {
            return new JArray(OpenActivities(userID).OrderBy(a => a.Date("sd")).Select(activity =>
            {
                var operation = Operations.First(o => o.Long("opid") == activity.Long("opid"));
                var op = OperationWire(operation);
                var wo = WorkOrderWire(WorksOrder(operation.Long("woid")));
                var active = new JObject();
                foreach (var key in new[] { "wono", "won", "woid", "c", "so", "wodc", "wodd", "wotq", "wotoc", "wococ", "woeh", "woqc", "woah", "woocp", "wohcp", "woocc", "wohcc" })
                    active[key] = wo[key];
                active["wost"] = wo["wosd"];
                foreach (var key in new[] { "opid", "wolid", "id", "n", "st", "ref", "ot", "d", "tq", "qc", "pc", "opd", "dd", "sn", "cmp", "et", "at", "com", "smid", "mr" }.Where(k => op[k] != null))
                    active[key] = op[key];
                active["ocp"] = op["woocp"];
                active["hcp"] = op["wohcp"];
                active["occ"] = op["woocc"];
                active["hcc"] = op["wohcc"];
                active["b"] = operation.Str("id");
                active["caid"] = activity.Long("caid");
                active["sd"] = activity["sd"];
                active["ims"] = activity.Bool("ims");
                return active;
            }));
        }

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
