/*
 * Adds text search to a flat list. Setting FilterText reruns FilterList. Null or empty text clears
 * the collection's filter, and any other text keeps only the items whose own SearchFunction
 * accepts it. The base class calls FilterList after each load, so the current text is reapplied to
 * new data.
 */
using System;
using Obbezo.Xam.Common.Models.Classes;
using Obbezo.Xam.Common.Models.Interfaces;

namespace Obbezo.Xam.Common.ViewModels
{
    public abstract class BaseListWithSearchVM<T, TRepo>: BaseListVM<T, TRepo> where T:ISearchable<T>

    {
        public BaseListWithSearchVM(TRepo repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {

        }
        private string _FilterText;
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
                    OnPropertyChanged();
                    FilterList();
                }
            }
        }
        protected override void FilterList()
        {
            if (string.IsNullOrEmpty(FilterText))
            {
                ListItems.ClearFilter();
            }
            else
            {
                // The lambda reads FilterText on each call rather than capturing its value.
                ListItems.Filter(c => c.SearchFunction(c, FilterText));
            }
        }
    }


}
