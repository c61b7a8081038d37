/*
 * Searches the stock catalogue by text through the unit of work and shows the results as a list.
 * Loading runs each time the view appears and whenever a search is attempted, but text shorter
 * than three characters yields an empty list without a query. Selecting an item passes it through
 * the stock coordinator's LocalWareHouseItemCheck and hands the resulting WarehouseItem to
 * ItemSelectedAction, if one is set.
 */
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;


namespace Obbezo.Xam.SM.ViewModels
{
    public class StockSearchVM : ListVM<StockItem>
    {
        #region Properties
        private IStockCoordinator stockCoordinator;
        private IStockCoordinator StockCoordinator
        {
            get { return stockCoordinator; }
            set
            {
                if (object.Equals(stockCoordinator, value))
                    return;

                stockCoordinator = value;
                OnPropertyChanged();
            }
        }

        private string filterText;
        public string FilterText
        {
            get { return filterText; }
            set
            {
                // Ordinal comparison, so a change in letter case alone still counts as new text
                // and raises both notifications.
                if (String.Equals(filterText, value, StringComparison.Ordinal))
                    return;

                filterText = value;
                OnPropertyChanged(nameof(ValidFilterText));
                OnPropertyChanged();
            }
        }

        public bool ValidFilterText
        {
            // Needs at least three characters: "ab" is invalid and "abc" is valid; null or empty
            // text is invalid.
            get { return !String.IsNullOrEmpty(FilterText) && FilterText.Length > 2; }
        }
        #endregion

        #region Constructor
        public StockSearchVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, IStockCoordinator isc) : base(uow, repo, errorHandler)
        {
            StockCoordinator = isc;

            // The coordinator turns the catalogue item into a WarehouseItem before the handler
            // sees it; with no handler set, selecting does nothing.
            itemSelectedCommand = new Command<StockItem>((StockItem item) =>
            {
                var wi = StockCoordinator.LocalWareHouseItemCheck(item);
                ItemSelectedAction?.Invoke(wi);

            });
        }
        #endregion

        #region Methods
        /// <summary>
        /// Unlike the stock list, this reloads on every appearance and re-runs the search with the
        /// current text.
        /// </summary>
        public async Task OnAppearing()
        {
            try
            {
                await LoadData(true);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }
        #endregion

        #region Commands
        public ICommand ScanCommand
        {
            get
            {
                return new NoOverlapCommand(new Command(async () =>
                {
                }));
            }
        }

        public ICommand AttemptSearchCommand
        {
            get
            {
                // Reloads with the current text; text that is too short gives an empty result.
                return new NoOverlapCommand(new Command(async () =>
               {
                   await LoadData(true);
               }));
            }
        }
        #endregion

        #region BaseClass Overrides
        public override string LoadingMessage
        {
            get { return "Loading Stock List"; }
        }

        public Xamarin.Forms.Command<StockItem> itemSelectedCommand;
        public override ICommand ItemSelectedCommand
        {
            get
            {
                return itemSelectedCommand;
            }
        }


        private Action<WarehouseItem> itemSelectedAction;
        public Action<WarehouseItem> ItemSelectedAction
        {
            get { return itemSelectedAction; }
            internal set
            {
                if (object.Equals(itemSelectedAction, value))
                    return;

                itemSelectedAction = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only valid text reaches the unit of work search; anything else returns a new empty list.
        /// </summary>
        protected override async Task<IEnumerable<StockItem>> LoadDataInternal()
        {
            if (ValidFilterText)
                return await UoW.SearchStockList(FilterText);
            else
                return new List<StockItem>();
        }
        #endregion
    }
}
