/*
 * Adds text search to a list whose items are groups that can each be filtered. Setting FilterText
 * filters the children of every group with the items' own search function, then keeps only the
 * groups with a Count above zero. A selected child item is tracked the same way the parent tracks
 * its selected item. Each non-null change runs ItemSelectedCommand unless the parent's IsFocusing
 * flag is set, and it raises ActiveSubItemChanged.
 */
using System;
using Obbezo.Xam.Common.Models.Classes;
using Obbezo.Xam.Common.Models.Interfaces;
using Xamarin.Forms;

namespace Obbezo.Xam.Common.ViewModels
{
    public abstract class BaseGroupedListWithSearchVM<TGroup, T, TRepo> : BaseListVM<TGroup, TRepo>
        where TGroup : FilterableObservableCollection<T>
        where T : ISearchable<T>
    {

        public BaseGroupedListWithSearchVM(TRepo repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
        }
        /// <summary>
        /// Forwards subscriptions to the private activeSubItemChanged delegate, which the
        /// SelectedSubItem setter invokes.
        /// </summary>
        public event EventHandler<SelectedItemChangedEventArgs> ActiveSubItemChanged
        {
            add { activeSubItemChanged += value; }
            remove { activeSubItemChanged -= value; }
        }
        private string _FilterText;
        /// <summary>
        /// Strings that are equal by ordinal comparison are ignored. On a real change the setter
        /// raises "HasFilter" as well as FilterText, then reruns FilterList so the visible groups
        /// follow the new text.
        /// </summary>
        public string FilterText
        {
            get { return _FilterText; }
            set
            {
                if (string.Equals(_FilterText, value, StringComparison.Ordinal))
                    return;
                if (string.Equals(_FilterText, value, StringComparison.Ordinal))
                    return;
                if (value != _FilterText)
                {
                    _FilterText = value;
                    OnPropertyChanged("HasFilter");
                    OnPropertyChanged();
                    FilterList();
                }
            }
        }

        private T _selectedSubItem;
        /// <summary>
        /// A null value is still stored, which clears the selection, but it raises no notification,
        /// command or event.
        /// </summary>
        public T SelectedSubItem
        {
            get { return _selectedSubItem; }
            set
            {
                if (Equals(_selectedSubItem, value))
                    return;
                if (Equals(_selectedSubItem, value))
                    return;
                _selectedSubItem = value;
                if (value == null)
                    return;
                OnPropertyChanged(nameof(SelectedSubItem));
                // IsFocusing is the flag the base class sets during SetSelectedItem, so a
                // programmatic selection skips the command but still raises the event.
                if (!IsFocusing)
                {
                    ItemSelectedCommand?.Execute(value);
                }
                activeSubItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(value));
            }
        }
        private event EventHandler<SelectedItemChangedEventArgs> activeSubItemChanged;
        /// <summary>
        /// The lambda reads FilterText each time it runs, so a delegate taken earlier still matches
        /// against the current text.
        /// </summary>
        protected virtual Func<T, bool> FilterFunction => (c => c.SearchFunction(c, FilterText));

        protected virtual bool HasFilter => !string.IsNullOrEmpty(FilterText);




        /// <summary>
        /// Children are filtered before the groups. The group-level filter then tests Count after
        /// the children have been narrowed.
        /// </summary>
        protected override void FilterList()
        {
            if (!HasFilter)
            {
                // With no text, every group's own filter is cleared first, so groups that were
                // hidden by an earlier search can return.
                ListItems.ForAllChildren(item => item.ClearFilter());
                ListItems.Filter(x => x.Count > 0);
            }
            else
            {
                // The delegate is read once, so every group is filtered with the same function,
                // including any override of FilterFunction.
                var f = FilterFunction;

                ListItems.ForAllChildren(item => item.Filter(f));
                ListItems.Filter(x => x.Count > 0);
            }
        }
    }


}
