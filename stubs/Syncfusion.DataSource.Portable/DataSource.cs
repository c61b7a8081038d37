// Stand-in for Syncfusion's DataSource (Syncfusion.DataSource.Portable, not served here): the view
// a list control shows of its items. It filters the source with Filter and orders what passes by
// SortDescriptors, and keeps the result in DisplayItems, in source order where no descriptor
// decides. It is worked out again whenever the source collection, Filter, SortComparer or the
// descriptors change, and on RefreshFilter (for a filter that reads outside state, such as
// search text).
// For the console platform: DisplayItems are the rows a list shows, in order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace Syncfusion.DataSource
{
    public enum ListSortDirection
    {
        Ascending,
        Descending,
    }

    /// <summary>Orders the items by the value of one property (a dotted path reaches into child objects).</summary>
    public class SortDescriptor
    {
        public string PropertyName { get; set; }

        public ListSortDirection Direction { get; set; }
    }

    public class DataSource
    {
        private IEnumerable _source;
        private Predicate<object> _filter;
        private IComparer<object> _sortComparer;
        private IReadOnlyList<object> _displayItems = new List<object>();

        public DataSource()
        {
            SortDescriptors = new ObservableCollection<SortDescriptor>();
            SortDescriptors.CollectionChanged += (s, e) => Refresh();
        }

        /// <summary>The items to show, normally the list control's ItemsSource. Changes of an observable collection are followed.</summary>
        public IEnumerable Source
        {
            get => _source;
            set
            {
                if (_source is INotifyCollectionChanged oldObservable)
                    oldObservable.CollectionChanged -= OnSourceCollectionChanged;
                _source = value;
                if (_source is INotifyCollectionChanged newObservable)
                    newObservable.CollectionChanged += OnSourceCollectionChanged;
                Refresh();
            }
        }

        /// <summary>Keeps the items it returns true for; null keeps every item.</summary>
        public Predicate<object> Filter
        {
            get => _filter;
            set
            {
                _filter = value;
                Refresh();
            }
        }

        /// <summary>Applied in order: a later descriptor only orders items the earlier ones hold equal.</summary>
        public ObservableCollection<SortDescriptor> SortDescriptors { get; }

        /// <summary>
        /// Compares two values of a descriptor's property; the direction is applied to its result.
        /// Without it, values compare as IComparable, with null first.
        /// </summary>
        public IComparer<object> SortComparer
        {
            get => _sortComparer;
            set
            {
                _sortComparer = value;
                Refresh();
            }
        }

        /// <summary>The items that pass Filter, in display order.</summary>
        public IReadOnlyList<object> DisplayItems => _displayItems;

        /// <summary>Applies Filter again to every item.</summary>
        public void RefreshFilter()
        {
            Refresh();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        private void Refresh()
        {
            var items = _source == null ? new List<object>() : _source.Cast<object>().ToList();
            var filter = _filter;
            if (filter != null)
                items = items.Where(item => filter(item)).ToList();

            var descriptors = SortDescriptors.Where(d => !string.IsNullOrEmpty(d.PropertyName)).ToList();
            if (descriptors.Count > 0)
            {
                // List.Sort is not stable, so the source position settles ties.
                var indexed = items.Select((item, index) => (item, index)).ToList();
                indexed.Sort((a, b) =>
                {
                    foreach (var descriptor in descriptors)
                    {
                        var result = CompareValues(ReadPath(a.item, descriptor.PropertyName), ReadPath(b.item, descriptor.PropertyName));
                        if (result != 0)
                            return descriptor.Direction == ListSortDirection.Descending ? -result : result;
                    }
                    return a.index.CompareTo(b.index);
                });
                items = indexed.Select(x => x.item).ToList();
            }

            _displayItems = items;
        }

        private int CompareValues(object x, object y)
        {
            if (_sortComparer != null)
                return _sortComparer.Compare(x, y);
            if (x == null)
                return y == null ? 0 : -1;
            if (y == null)
                return 1;
            return Comparer<object>.Default.Compare(x, y);
        }

        private static object ReadPath(object item, string path)
        {
            var value = item;
            foreach (var name in path.Split('.'))
            {
                if (value == null)
                    return null;
                var property = value.GetType().GetRuntimeProperty(name);
                if (property == null)
                    return null;
                value = property.GetValue(value);
            }
            return value;
        }
    }
}
