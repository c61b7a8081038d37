using System;
using System.Collections.Generic;
using System.Linq;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;

namespace Obbezo.Xam.SFDC.Models.Coordinators
{
    public static class SerialsCoordinator
    {
        /// <summary>
        /// Updates TraceableItems in place, matching entries through the TraceableItem equality
        /// comparer. When includesExisting is true, server quantities replace local ones and local
        /// entries missing from the server are removed. Otherwise quantities are added together.
        /// </summary>
        public static void MergeTraceableItemLists(IList<TraceableItem> TraceableItems, IEnumerable<TraceableItem> items, bool includesExisting)
        {
            // Loop through the results from the server, and add any new items to the serials list. 
            var newItems = items.Except(TraceableItems, new TraceableItem());

            // Intersect yields elements of the first sequence, so each ServerItem here is the
            // local entry. Its server counterpart is found by ID first, then by IdentificationNo
            // and AlternateReference.
            foreach (TraceableItem ServerItem in TraceableItems.Intersect(items, new TraceableItem()))
            {
                TraceableItem ExistingItem = null;
                if (ServerItem.TraceableItemID != 0) { ExistingItem = items.FirstOrDefault(c => c.TraceableItemID == ServerItem.TraceableItemID); }
                if (ExistingItem == null) { ExistingItem = items.FirstOrDefault(c => c.IdentificationNo == ServerItem.IdentificationNo && c.AlternateReference == ServerItem.AlternateReference); }
                if (includesExisting) { ServerItem.QuantitySelected = ExistingItem.QuantitySelected; }
                else { ServerItem.QuantitySelected += ExistingItem.QuantitySelected; }
            }

            foreach (var newItem in newItems)
            {
                TraceableItems.Add(newItem);
            }

            if (includesExisting)
            {
                // Remove any items that are in the user's serial list, but are not in the server response. 
                // Count the items from the end up, so that we dont miss a row due to row count mutation. 
                var ItemsToRemove = TraceableItems.Except(items, new TraceableItem()).ToArray();
                // ToArray snapshots the removals, so the Except is not re-evaluated while the list
                // shrinks.
                for (int x = ItemsToRemove.Count() - 1; x >= 0; x--)
                { TraceableItems.Remove(ItemsToRemove[x]); }
            }
        }

        /// <summary>
        /// Only serial-tracked items are checked. It throws when an IdentificationNo with
        /// QuantitySelected above zero appears in both lists. Zero-quantity entries never count as
        /// duplicates.
        /// </summary>
        public static void ValidateAddSerial(StockItem StockItem, IEnumerable<TraceableItem> itemsToAdd, IEnumerable<TraceableItem> existingItems)
        {
            if (StockItem.TraceableType == TraceableType.Serial)
            {
                var DuplicatedSerials = itemsToAdd.Where(c => c.QuantitySelected > 0).Select(c => c.IdentificationNo).Intersect(existingItems.Where(c => c.QuantitySelected > 0).Select(c => c.IdentificationNo));
                if (DuplicatedSerials.Count() > 0)
                {
                    throw new Exception("The following items are already selected: " + String.Join(", ", DuplicatedSerials.ToArray()));
                }
            }
        }
    }
}
