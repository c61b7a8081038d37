using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Views;

namespace Obbezo.Xam.SFDC.ViewModels
{
    /// <summary>
    /// View Model for <see cref="UserWorkToList"/>
    /// </summary>
    public class UserWorkToListVM : XamNavigationViewModel
    {
        private List<Operation> _operations;
        /// <summary>
        /// List of user <see cref="Operation"/> 
        /// </summary>
        public List<Operation> Operations { get { return _operations; } set { if (object.Equals(Operations, value)) { return; } _operations = value; OnPropertyChanged(); } }

        /// <summary>
        /// View Model for <see cref="UserWorkToList"/>
        /// </summary>
        /// <param name="ds">Api service call</param>
        /// <param name="repo">Local App database</param>
        /// <param name="errorHandler">App error handler</param>
        public UserWorkToListVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler) { }

        /// <summary>
        /// Collects list of user <see cref="Operation"/>'s
        /// </summary>
        /// <returns></returns>
        public async Task CollectUserOperations()
        {
            // Set before LoadAction so the loading state already shows before the call starts.
            IsLoading = true;
            try
            {
                await LoadAction(async () =>
                {
                    // Throws if no user is logged in; the catch below turns that into the same
                    // connection alert.
                    Operations = await this.DataService.FindUserOperations(Models.Context.AppContext.Instance.CurrentUserLogin.ID);
                }, "Collecting operations...");
            }
            catch (Exception)
            {
                // Every exception gives the same connection message, including ones that have
                // nothing to do with the network.
                RequestAlert("Works Order Error", "Unable to collect works orders list. Check connection and try again.", "OK");
            }
        }

        /// <summary>
        /// Event handler when user taps operation item in list
        /// </summary>
        /// <param name="operation"><see cref="Operation"/> item selected</param>
        public async void OperationSelected(Operation operation)
        {
            // Passes the whole operations list along with the chosen operation; the call is not
            // awaited, so failures in it do not reach this method.
            App.PushDetailAsync(new OperationDetail(operation, null, this.Operations));
        }
    }
}
