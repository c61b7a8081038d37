/*
 * Adds text search to a list view model whose items are groups, each group itself a filterable
 * collection of searchable items. Setting FilterText stores the text and calls FilterList.
 * FilterList filters inside every group with the items' own SearchFunction, or clears those
 * filters when the text is empty, and then keeps only groups whose Count is above zero.
 * SelectedSubItem tracks an item inside a group and mirrors the inherited SelectedItem: it runs
 * ItemSelectedCommand unless the inherited IsFocusing flag is set, and raises
 * ActiveSubItemChanged.
 */
using Obbezo.Xam.SFDC.Models.Classes;
using Obbezo.Xam.SFDC.Models.Interfaces;
using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels.Architecture
{
    public abstract class BaseGroupedListWithSearchVM<TGroup, T, TRepo> : BaseListVM<TGroup, TRepo> where TGroup : FilterableObservableCollection<T> where T : ISearchable<T>
    {
        string _FilterText;

        public BaseGroupedListWithSearchVM(TRepo repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
        }

        /// <summary>
        /// Text is compared ordinally, so a change of case alone still refilters, while setting
        /// identical text does nothing.
        /// </summary>
        public string FilterText
        {
            get => _FilterText; set
            {
                if (string.Equals(_FilterText, value, StringComparison.Ordinal))
                    return;

                if (value != _FilterText)
                {
                    _FilterText = value;
                    OnPropertyChanged(nameof(HasFilter));
                    OnPropertyChanged();
                    FilterList();
                }
            }
        }

        private T _selectedSubItem;

        public T SelectedSubItem
        {
            get => _selectedSubItem;
            set
            {
                if (Equals(_selectedSubItem, value))
                    return;
                _selectedSubItem = value;

                // Clearing to null stores the value but raises no notification, runs no command
                // and fires no event.
                if (value == null)
                    return;
                OnPropertyChanged();
                if(!IsFocusing)
                    ItemSelectedCommand?.Execute(value);
                activeSubItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(value));
            }
        }

        private event EventHandler<SelectedItemChangedEventArgs> activeSubItemChanged;

        public event EventHandler<SelectedItemChangedEventArgs> ActiveSubItemChanged
        {
            add
            {
                activeSubItemChanged += value;
            }
            remove
            {
                activeSubItemChanged -= value;
            }
        }

        protected virtual Func<T, bool> FilterFunction
        {
            // The lambda reads FilterText on each call instead of capturing its value, so the
            // predicate tests against whatever text is current when it runs.
            get => ((Func<T, bool>)((T c) => c.SearchFunction(c, FilterText)));
        }

        protected virtual bool HasFilter
        {
            get => (!string.IsNullOrEmpty(FilterText));
        }

        protected override void FilterList()
        {
            if (!HasFilter)
            {
                ListItems.ForAllChildren((TGroup item) => item.ClearFilter());
                ListItems.Filter(c => c.Count > 0);
                return;
            }

            var predicate = FilterFunction;
            ListItems.ForAllChildren((TGroup item) => item.Filter(predicate));
            ListItems.Filter(c => c.Count > 0);
        }
    }
}
