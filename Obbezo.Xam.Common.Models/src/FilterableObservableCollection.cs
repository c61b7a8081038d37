/*
 * Keeps a master list of every item while the observable collection itself shows only the items
 * that pass a filter. Filter, ClearFilter and Reset rebuild the visible part from the master list
 * with one Reset notification, then raise the count property changes and Filtered. Reset swaps the
 * master list and either shows everything or re-applies the stored filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using MvvmHelpers;
using Obbezo.Xam.Common.Models.Interfaces;
using Xamarin.Forms;

namespace Obbezo.Xam.Common.Models.Classes
{
    public class FilterableObservableCollection<T> : ObservableRangeCollection<T>, INotifyCollectionReset
    {
        private readonly List<T> _allItems;

        private Func<T, bool> _filter;
        public string VisibleItemsCountText
        {
            get
            {
                // Empty when nothing is visible, otherwise the count, e.g. 3 gives "3".
                return Count == 0? "" : Count.ToString();
            }
        }
        public int VisibleItemsCount
        {
            get
            {
                return Count;
            }
        }
        public int AllItemsCount
        {
            get
            {
                return _allItems.Count;
            }
        }

        public FilterableObservableCollection()
        {
            _allItems = new List<T>();
        }

        public event EventHandler Filtered;

        public FilterableObservableCollection(IEnumerable<T> items) : base(items)
        {
            // Copied so later changes to the visible collection do not alter the master list.
            _allItems = new List<T>(items);

            OnPropertyChanged(new PropertyChangedEventArgs("AllItemsCount"));
            OnPropertyChanged(new PropertyChangedEventArgs("VisibleItemsCount"));
            OnPropertyChanged(new PropertyChangedEventArgs("VisibleItemsCountText"));
        }

        public void ForAllChildren(Action<T> action)
        {
          //ParallelQuery is throwing exceptions running in UWP machines.
            if (Xamarin.Forms.Device.RuntimePlatform == Device.UWP)
            {
                foreach (var item in _allItems)
                {
                    action.Invoke(item);
                }
            }
            else
            {
                // Runs in parallel over all items, visible or not, so the action must tolerate
                // concurrent calls and no order is kept.
                _allItems.AsParallel().ForAll(action);                
            }
        }

        public void Filter(Func<T, bool> filter)
        {
            Clear();

            // With a null filter every master item is shown and the stored filter is left as it
            // was.
            var result = _allItems;
            if (filter != null)
            {
                result = result.Where(c => filter(c)).ToList();
                _filter = filter;
            }

            //This call emit CollectionChanged event with Action=NotifyCollectionChangedAction.Reset
            AddRange(result, NotifyCollectionChangedAction.Reset);
            //NB: You MUST notify the VisibleItemsCount property change after the AddRange call, because this calls CollectionChanged, which might modify the VisibleItemsCount property value
            OnPropertyChanged(new PropertyChangedEventArgs("VisibleItemsCount"));
            OnPropertyChanged(new PropertyChangedEventArgs("VisibleItemsCountText"));
            Filtered?.Invoke(this, new EventArgs());
        }

        public void ClearFilter()
        {
            // The stored filter is not forgotten, so a later Reset with clearFilter false applies
            // it again.
            Clear();
            AddRange(_allItems, NotifyCollectionChangedAction.Reset);

            OnPropertyChanged(new PropertyChangedEventArgs("VisibleItemsCount"));
            OnPropertyChanged(new PropertyChangedEventArgs("VisibleItemsCountText"));
            Filtered?.Invoke(this, new EventArgs());
        }

        public void Reset(IEnumerable<T> items, bool clearFilter)
        {
            _allItems.Clear();
            if (items != null)
            {
                // A null items argument leaves the master list empty.
                _allItems.AddRange(items);
            }
            if (clearFilter)
            {
                ClearFilter();
            }
            else
            {
                Filter(_filter);
            }
            OnPropertyChanged(new PropertyChangedEventArgs("AllItemsCount"));
            OnPropertyChanged(new PropertyChangedEventArgs("VisibleItemsCount"));
            OnPropertyChanged(new PropertyChangedEventArgs("VisibleItemsCountText"));
        }

        public void Sort(Func<T, object> selector)
        {
            // Only the visible items move, each by one Move notification; e.g. [C,A,B] becomes
            // [A,C,B] then [A,B,C]. The master list keeps its order, so the next Filter or
            // ClearFilter undoes the sort.
            var items = this.OrderBy(selector).ToList();
            for (var a = 0; a < items.Count(); a++)
            {
                Move(IndexOf(items[a]), a);
            }
        }
    }
}
