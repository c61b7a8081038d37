/*
 * Loads the logged-in user's active operations and, when one is picked, fetches its details and
 * opens the matching detail page. LoadData fills ActivityList and derives NoActiveOps from its
 * count. OperationSelected takes the works-order path or the job-costing path depending on the
 * operation's IDs. Both methods set IsBusy while they run and report failures through RequestAlert
 * instead of letting them escape.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using Obbezo.Xam.SFDC.Models.WorksOrders;
using System;
using Obbezo.Sage200.SFDC.WebAPI.Models.Operations;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Views;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Xamarin.Essentials;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels.Operations
{
    public class ActiveOperationsListVM : XamNavigationViewModel
    {
        #region Constructors
        public ActiveOperationsListVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        { }
        #endregion
        #region  Properties

        public List<ActiveOperation> ActivityList
        {
            get => activityList;
            set
            {
                // List<T> keeps reference equality, so assigning the same instance raises nothing,
                // but a new list with equal contents still notifies.
                if (Equals(ActivityList, value))
                    return;
                activityList = value;
                OnPropertyChanged(nameof(ActivityList));
            }
        }
        public bool NoActiveOps
        {
            get => noActiveOps;
            set
            {
                if (NoActiveOps == value)
                    return;
                noActiveOps = value;
                OnPropertyChanged(nameof(NoActiveOps));
            }
        }

        #region Backing fields
        private List<ActiveOperation> activityList;
        private bool noActiveOps = false;
        #endregion

        #endregion

        #region Methods
        public async Task LoadData()
        {
            IsBusy = true;
            try
            {
                await LoadAction(async () =>
                {
                    // The list is fetched by the current login's ID and replaces any earlier list
                    // as a whole.
                    ActivityList = await DataService.GetUserActivity(AppContext.Instance.CurrentUserLogin.ID);
                }, "Collecting Active Operations...");

            }
            catch (Exception ex)
            {
                // The exception text is shown to the user. The early return leaves NoActiveOps at
                // its previous value.
                RequestAlert("Collecting Operations Error", $"Unable to collect operation details. Check connection and try again.\n\nError: {ex}");
                IsBusy = false;
                return;
            }

            // Drives the empty-state view. For example, a result of 0 items sets true and 3 items
            // sets false. A reload flips it back either way.
            if (ActivityList.Count == 0)
                NoActiveOps = true;
            else
                NoActiveOps = false;
            IsBusy = false;
        }

        public async Task OperationSelected(ActiveOperation activeOperation)
        {
            IsBusy = true;
            try
            {
                // Only IDs above 1000 count as a works order. For example, 1001 takes this branch,
                // while 1000 falls through to the job-costing test.
                if (activeOperation.SiWorksOrderID > 1000)
                {
                    OperationDetails operationDetails = new OperationDetails();
                    await LoadAction(async () =>
                    {
                        // A missing preference reads as "0", which gives a barcode lookup. A
                        // stored version of 2 or more looks up by operation ID instead. A
                        // non-numeric value makes int.Parse throw, and the outer catch turns that
                        // into an alert.
                        if (int.Parse(Preferences.Get("SoftAPIVersionNumber", "0")) >= 2)
                            operationDetails = await DataService.GetOperationDetails(activeOperation.SiOperationID.ToString());
                        else
                            operationDetails = await DataService.GetOperationDetails(activeOperation.Barcode);
                    }, "Collecting WO Operation Details...");

                    // The page is built from whatever LoadAction left in operationDetails.
                    App.PushDetailAsync(new OperationDetail(operationDetails));
                }
                else if (activeOperation.SiJcJobID > 0)
                {
                    // Stays null unless the load assigns it.
                    JobCostingDetails jobDetails = null;
                    await LoadAction(async () =>
                    {
                        jobDetails = await DataService.GetJobOperationDetails(activeOperation.Barcode);
                    }, "Collecting JC Operation Details...");

                    App.PushDetailAsync(new JobCostingDetail(jobDetails));
                }
                else
                {
                    // Reached when the works-order ID is 1000 or less and the job ID is 0 or
                    // negative.
                    RequestAlert("Selected Operation Error", $"Unable to collect operation details as WO/JC number is not available. Check connection and try again.");
                }
            }
            catch (Exception ex)
            {
                RequestAlert("Selected Operation Error", $"Unable to collect operation details. Check connection and try again.\n\nError: {ex}");
            }
            finally
            {
                // Clears the busy flag on success, on the alert branches and after a caught
                // exception.
                IsBusy = false;
            }
        }

        #endregion
    }
}
