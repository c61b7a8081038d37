/*
 * Keeps a full list of items alongside the observable list that views bind to, which holds only
 * the items passing the current filter. Filter, ClearFilter and Reset rebuild the visible list
 * from the full list with one Reset notification. Each then raises property changes for the count
 * properties and the Filtered event. Reset replaces the full list and then either shows all items
 * or reapplies the last non-null filter. Sort reorders only the visible list, using Move calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmHelpers;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Classes
{
    public class FilterableObservableCollection<T> : ObservableRangeCollection<T>, INotifyCollectionReset
    {
        private const string AllItemsCountName = "AllItemsCount";
        private const string VisibleItemsCountName = "VisibleItemsCount";
        private const string VisibleItemsCountTextName = "VisibleItemsCountText";
        /// <summary>
        /// Master copy of every item. The base collection is only the filtered view of it, so items
        /// added or removed directly through the base collection's own methods are not reflected
        /// here.
        /// </summary>
        private readonly List<T> _allItems;
        /// <summary>
        /// Last non-null filter passed to Filter. ClearFilter leaves it in place, so a later Reset
        /// with clearFilter false applies it again.
        /// </summary>
        private Func<T, bool> _filter;

        public event EventHandler Filtered;

        public string VisibleItemsCountText
        {
            // Gives empty text instead of "0" when nothing is visible; with 3 visible items it
            // gives "3".
            get => Count <= 0 ? String.Empty : Count.ToString();
        }

        public int VisibleItemsCount
        {
            get => Count;
        }

        public int AllItemsCount { get => _allItems.Count; }

        public FilterableObservableCollection() : base()
        {
            _allItems = new List<T>();
        }

        public FilterableObservableCollection(IEnumerable<T> items) : base(items)
        {
            _allItems = new List<T>(items);

            // base(items) has already filled the visible list, so only the count notifications are
            // raised here. items is enumerated twice, once by the base constructor and once for
            // the copy.
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(AllItemsCountName));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(VisibleItemsCountName));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(VisibleItemsCountTextName));
        }

        /// <summary>
        /// Runs action over every item in the full list, hidden ones included. On UWP the items are
        /// visited one by one; elsewhere PLINQ is used, so calls may run concurrently and in no
        /// fixed order.
        /// </summary>
        public void ForAllChildren(Action<T> action)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                foreach (var item in _allItems)
                {
                    action(item);
                }
            }
            else
            {
                _allItems.AsParallel().ForAll(action);
            }
        }

        /// <summary>
        /// A null filter shows every item but keeps the stored _filter unchanged. Where is lazy, so
        /// filter runs while AddRange enumerates.
        /// </summary>
        public void Filter(Func<T, bool> filter)
        {
            Clear();
            IEnumerable<T> items = _allItems;
            if (filter != null)
            {
                items = items.Where(c => filter(c));
                _filter = filter;
            }
            // The Reset action raises one notification for the whole rebuild instead of one per
            // item.
            AddRange(items, System.Collections.Specialized.NotifyCollectionChangedAction.Reset);

            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(VisibleItemsCountName));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(VisibleItemsCountTextName));
            Filtered?.Invoke(this, new EventArgs());
        }

        public void ClearFilter()
        {
            Clear();
            AddRange(_allItems, System.Collections.Specialized.NotifyCollectionChangedAction.Reset);

            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(VisibleItemsCountName));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(VisibleItemsCountTextName));
            Filtered?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Null items empties the full list. AllItemsCount is announced only here, after the
        /// visible list has been rebuilt.
        /// </summary>
        public void Reset(IEnumerable<T> items, bool clearFilter)
        {
            _allItems.Clear();
            if (items != null)
            {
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

            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(AllItemsCountName));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(VisibleItemsCountName));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(VisibleItemsCountTextName));

        }

        /// <summary>
        /// Orders the visible items only; _allItems keeps its order, so the next Filter or
        /// ClearFilter restores it. For visible [c, a, b], a moves from 1 to 0 giving [a, c, b].
        /// Then b moves from 2 to 1 giving [a, b, c], and c is already at 2.
        /// </summary>
        public void Sort(Func<T, object> selector)
        {
            var sorted = this.OrderBy(selector).ToList();
            for (int i = 0; i < sorted.Count(); i++)
            {
                Move(IndexOf(sorted[i]), i);
            }
        }
    }
}
