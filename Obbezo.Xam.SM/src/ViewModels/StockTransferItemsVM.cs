/*
 * Lists the items of one stock transfer and lets the user receive it. The items come straight from
 * the transfer object with no query. The Receive command asks the unit of work to receive the
 * transfer under a "Receiving Stock" loading message and passes a callback that closes the page.
 */
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading.Tasks;
using FormsToolkit;

namespace Obbezo.Xam.SM.ViewModels
{
    public class StockTransferItemsVM : ListVM<StockTransferItem>
    {

        /// <summary>
        /// Matches the constructor's last parameter, so callers supply only the transfer.
        /// </summary>
        public delegate StockTransferItemsVM Factory(StockTransfer transfer);

        #region Properties
        private StockTransfer transfer;
        public StockTransfer Transfer
        {
            get { return transfer; }
            set
            {
                if (object.Equals(transfer, value))
                    return;

                transfer = value;
                // Raised together with Transfer because CanReceive is derived from the transfer's
                // status.
                OnPropertyChanged(nameof(CanReceive));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only transfers with the Despatched status can be received. The list screen shows only
        /// these.
        /// </summary>
        public bool CanReceive
        {
            // Reads Transfer directly, so Transfer must be set before bindings evaluate this; the
            // constructor sets it.
            get { return Transfer.Status == StockTransfer.Statuses.Despatched; }
        }

        #endregion

        #region Constructor

        public StockTransferItemsVM(
            IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, StockTransfer transfer) 
            : base (uow, repo, errorHandler)
        {
            Transfer = transfer;
        }
        #endregion

        #region BaseClass Overrides
        public override string LoadingMessage
        {
            get { return "Loading Stock Transfer Items"; }
        }

        Xamarin.Forms.Command itemSelectedCommand = new Xamarin.Forms.Command((object item) =>
        {
        });

        public override ICommand ItemSelectedCommand
        {
            get
            {
                return itemSelectedCommand;
            }
        }

        protected override async Task<IEnumerable<StockTransferItem>> LoadDataInternal()
        {
            // Wraps the transfer's own item collection in a completed task; no repository or
            // service call is made.
            return await Task.FromResult(Transfer.Items);
        }
        #endregion

        #region Commands
        public ICommand ReceiveCommand
        {
            get
            {
                // A new command is built on each read; errors from receiving go to the error
                // handler.
                return new Command(async () =>
                {
                    try
                    {
                        await LoadAction(async () =>
                        {
                            // The page is popped only through this callback, so it stays open if
                            // the unit of work does not call it.
                            await UoW.ReceiveStockTransfer(Transfer, async () =>
                             {
                                 await PopAsync();
                             });
                        }, "Receiving Stock");
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.HandleError(ex);
                    }
                });
            }
        }
        #endregion
    }
}
