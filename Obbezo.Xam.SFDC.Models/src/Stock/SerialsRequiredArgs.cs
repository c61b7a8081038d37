/*
 * Carries, in one object, everything a serial or traceable-number step needs: which action to
 * perform, the validation and goods types, the stock record, bin and allocation IDs it concerns, a
 * quantity, and caller-supplied delegates for validating items and receiving results. The
 * constructor fills nearly every property, and the private-setter ones cannot change afterwards.
 * The remaining flags are set as properties after construction.
 */
using System;
using System.Collections.Generic;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;

namespace Obbezo.Xam.SFDC.Models.Stock
{
    public class SerialsRequiredArgs
    {
        /// <summary>
        /// Because this nested enum is named Action, a bare Action inside the class means this
        /// enum, as in the constructor's first parameter. Action with two type arguments still
        /// resolves to System.Action&lt;T1,T2&gt; because the enum has no type parameters.
        /// </summary>
        public enum Action
        {
            Add,
            Amend,
            StockEnquiry,
            AssignTraceableNumber,
            Remove,
            NoChecks
        }

        /// <summary>
        /// This assigns every property except the three Show…Figure flags, ShowAllocationSerials
        /// and SelectFromCurrentItemsList. Since currentSerials defaults to null, CurrentItems may
        /// be null.
        /// </summary>
        public SerialsRequiredArgs(Action action, StockQuantityRecord.AllocatedSerialValidationTypes allocSerialTypes, StockQuantityRecord.GoodsTypes goodsType, TraceableType traceableType,
            StockQuantityRecord stockQuantityRecord, BinItem binItem, IEnumerable<long> allocationIDs, decimal quantity, Func<TraceableItem, System.Threading.Tasks.Task<bool>> validateItemFunction,
            Func<List<TraceableItem>, System.Threading.Tasks.Task<bool>> validateItemsFunction, Action<IEnumerable<TraceableItem>, bool> validateListFunction, Action<IEnumerable<System.Threading.Tasks.Task<TraceableItem>>, bool> callback,
            IEnumerable<TraceableItem> currentSerials = null, bool showUnAssignedTraceables = true, string listEmptyMessageOverride = "")
        {
            ActionRequired = action;
            AllocatedSerialValidationType = allocSerialTypes;
            StockQuantityRecord = stockQuantityRecord;
            TType = traceableType;
            BinItem = binItem;
            Quantity = quantity;
            ValidateItemFunction = validateItemFunction;
            ValidateItemsFunction = validateItemsFunction;
            ValidateList = validateListFunction;
            Callback = callback;
            CurrentItems = currentSerials;
            GoodsType = goodsType;
            AllocationIDs = allocationIDs;
            ShowUnAssignedTraceables = showUnAssignedTraceables;
            ListEmptyMessageOverride = listEmptyMessageOverride;
        }

        public StockQuantityRecord.AllocatedSerialValidationTypes AllocatedSerialValidationType { get; set; }

        public StockQuantityRecord.GoodsTypes GoodsType { get; set; }

        public Action ActionRequired { get; set; }

        public StockQuantityRecord StockQuantityRecord { get; private set; }
        public BinItem BinItem { get; private set; }
        public IEnumerable<long> AllocationIDs { get; private set; }
        public decimal Quantity { get; private set; }
        public TraceableType TType { get; set; }

        public Func<TraceableItem, System.Threading.Tasks.Task<bool>> ValidateItemFunction { get; private set; }
        public Func<List<TraceableItem>, System.Threading.Tasks.Task<bool>> ValidateItemsFunction { get; private set; }

        public IEnumerable<TraceableItem> CurrentItems { get; set; }

        public Action<IEnumerable<TraceableItem>, bool> ValidateList { get; private set; }

        public Action<IEnumerable<System.Threading.Tasks.Task<TraceableItem>>, bool> Callback { get; private set; }

        /// <summary>
        /// These three flags default to true. ShowAllocationSerials and SelectFromCurrentItemsList
        /// stay false unless assigned after construction.
        /// </summary>
        public bool ShowCurrentStockQuantityFigure { get; set; } = true;
        public bool ShowQuantityAllocatedFigure { get; set; } = true;
        public bool ShowQuantityPickedFigure { get; set; } = true;
        public bool ShowAllocationSerials { get; set; }
        /// <summary>
        /// The constructor always assigns this flag, and its parameter defaults to true, so it is
        /// true unless the caller passes false.
        /// </summary>
        public bool ShowUnAssignedTraceables { get; set; }
        public bool SelectFromCurrentItemsList { get; set; }

        public string ListEmptyMessageOverride { get; set; }
    }
}
