/*
 * Lists the stock transfers held in the local repository, sorted by RelevantDate ascending, and
 * opens a transfer's items page when one is selected. The whole list reloads when a transfer is
 * received or data syncs. The filter keeps only despatched transfers and narrows them further by
 * search text.
 */
using Acr.UserDialogs;
using Autofac;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using Obbezo.Xam.SM.Views.Stock;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class StockTransfersVM : ListWithSearchVM<StockTransfer>
    {
        #region Constructor
        public StockTransfersVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler) : base(uow, repo, errorHandler)
        {
            // Each selection pushes a new items page for the chosen transfer.
            itemSelectedCommand = new Xamarin.Forms.Command<StockTransfer>(async (item) =>
           {
               await PushAsync(new StockTransferItemsPage(item));
           });

            // Reloads as soon as the message arrives, unlike the stock list, which waits until it
            // next appears.
            AddSubscription("StockTransferReceived", async (nothing) =>
            {
                await LoadData(true);
            });

            AddSubscription("DataSynced", async (nothing) =>
            {
                await LoadData(true);
            });
            // Runs before any data loads, so the Despatched filter is in place for the first list.
            FilterList();
        }
        #endregion

        #region BaseClass Override
        public override string LoadingMessage
        {
            get { return "Loading Stock Transfers"; }
        }

        private Command itemSelectedCommand;
        public override ICommand ItemSelectedCommand
        {
            get
            {
                return itemSelectedCommand;
            }
        }

        protected override Task<IEnumerable<StockTransfer>> LoadDataInternal()
        {
            // Reads synchronously and wraps the result in a completed task; the explicit type
            // argument makes the ordered sequence fit the IEnumerable return type.
            return Task.FromResult<IEnumerable<StockTransfer>>(
                LocalRepo.QueryList<StockTransfer>(null, true).OrderBy(c => c.RelevantDate)
            );
        }

        protected override void FilterList()
        {
            var predicate = PredicateBuilder.True<StockTransfer>();
            // The Despatched status is always required, even with no search text, so other statuses
            // never appear in this list.
            predicate = predicate.And(c => c.Status == StockTransfer.Statuses.Despatched);

            // Example: with text "abc", only despatched transfers that also match the search
            // remain.
            if (!String.IsNullOrEmpty(FilterText))
                predicate = predicate.And(c => c.SearchFunction(c, FilterText));

            ListItems.Filter(predicate.Compile());
        }
        #endregion
    }
}
