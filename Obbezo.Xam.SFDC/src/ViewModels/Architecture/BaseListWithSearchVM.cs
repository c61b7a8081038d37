/*
 * Adds a text filter to a list view model. Setting FilterText raises a change notification and
 * reapplies the filter, which asks each item's own search function whether it matches.
 */
using System;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.ViewModels.Architecture
{
    public abstract class BaseListWithSearchVM<T,TRepo> : BaseListVM<T,TRepo> where T : ISearchable<T>
    {
        private string _FilterText;
        public BaseListWithSearchVM(TRepo repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
        }

        public string FilterText
        {
            get
            {
                return _FilterText;
            }
            set
            {
                // An ordinal, case-sensitive match counts as no change, so setting the same text
                // again neither notifies nor refilters.
                if (string.Equals(_FilterText, value, StringComparison.Ordinal))
                    return;

                if (value != _FilterText)
                {
                    _FilterText = value;

                    OnPropertyChanged(nameof(FilterText));
                    FilterList();
                }
            }
        }

        protected override void FilterList()
        {
            // Null or empty text removes the filter so every item shows again, instead of testing
            // items against empty text.
            if (string.IsNullOrEmpty(FilterText))
            {
                ListItems.ClearFilter();
                return;
            }

            ListItems.Filter(c => c.SearchFunction.Invoke(c, FilterText));
        }
    }
}
