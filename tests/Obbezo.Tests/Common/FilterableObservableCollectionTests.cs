/*
 * Checks that a FilterableObservableCollection filter survives a Reset with false and is dropped
 * with true, while AllItemsCount also counts the items the filter hides.
 */
using System.Linq;
using Obbezo.Xam.Common.Models.Classes;
using Xunit;

namespace Obbezo.Tests.Common
{
    // The search lists of both apps filter through this collection and reload it with Reset.
    public class FilterableObservableCollectionTests
    {
        [Fact]
        public void Reset_keeps_the_search_filter_unless_told_to_clear_it()
        {
            var list = new FilterableObservableCollection<string>(new[] { "pump", "valve" });
            list.Filter(s => s.StartsWith("p"));
            Assert.Equal(new[] { "pump" }, list.ToArray());

            list.Reset(new[] { "pipe", "seal", "pump" }, false);
            Assert.Equal(new[] { "pipe", "pump" }, list.ToArray());
            // Three items were loaded and two are visible: "seal" fails the StartsWith("p") filter
            // but still counts here.
            Assert.Equal(3, list.AllItemsCount);

            list.Reset(new[] { "pipe", "seal" }, true);
            Assert.Equal(new[] { "pipe", "seal" }, list.ToArray());
        }
    }
}
