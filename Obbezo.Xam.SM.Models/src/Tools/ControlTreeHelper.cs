using System;
using System.Collections.Generic;
using System.Linq;

namespace Obbezo.Xam.SM.Models.Tools
{
    public static class ControlTreeHelper
    {
        public static IEnumerable<TreeItem<T>> GenerateTree<T, K>(
                this IEnumerable<T> collection,
                Func<T, K> id_selector,
                Func<T, K> parent_id_selector,
                K root_id = default(K))
        {
            // Roots are items whose parent id equals root_id; with the default, that is null for
            // reference ids or zero for numeric ids. The default equality comparer is used, so a
            // null parent id is compared safely.
            foreach (var c in collection.Where(c => EqualityComparer<K>.Default.Equals(parent_id_selector(c), root_id)))
            {
                yield return new TreeItem<T>
                {
                    DataItem = c,
                    Children = collection.GenerateTree(id_selector, parent_id_selector, id_selector(c))
                };
            }
        }
    }
    public class TreeItem<T>
    {
        public T DataItem { get; set; }
        public IEnumerable<TreeItem<T>> Children { get; set; }
    }
}
