/*
 * Backs a list screen of job costing operations. A scanned barcode is read as a team number that
 * narrows the bound list, and selecting an operation fetches its details through the data service
 * before pushing a detail page. Both properties raise change notifications only when the value
 * changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Xam.SFDC.Views;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels
{
    public class ProjectActivityListVM : ViewModels.Base.XamNavigationViewModel
    {
        string actDescription = string.Empty;
        ObservableCollection<JobCostingOperation> operations;
        public ObservableCollection<JobCostingOperation> OperationsList
        {
            get
            {
                return operations;
            }
            set
            {
                if (Equals(operations, value))
                    return;

                operations = value;
                OnPropertyChanged(nameof(OperationsList));
            }
        }

        public string ActivityDescription
        {
            get
            {
                return actDescription;
            }
            set
            {
                if (string.Equals(actDescription, value, StringComparison.Ordinal))
                {
                    return;
                }
                actDescription = value;
                OnPropertyChanged(nameof(ActivityDescription));
            }
        }

        public ProjectActivityListVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler)
    : base(ds, repo, errorHandler)
        {
        }

        public async void HandleScan(Barcode barcode)
        {
            // If the barcode value is not an integer, teamID stays 0, so only operations whose
            // team text is "0" remain.
            int.TryParse(barcode.Value, out var teamID);

            FilterByTeam(teamID);
        }

        async void FilterByTeam(int teamID)
        {
            // Filters the current list, not a saved full set, so scans accumulate: scanning 12 and
            // then 7 leaves an empty list.
            OperationsList = new ObservableCollection<JobCostingOperation>(OperationsList.Where(x => x.ObbezoTeam == teamID.ToString()));
        }

        public async void SelectItem(JobCostingOperation operation)
        {
            IsBusy = true;
            // Declared outside the lambda so the loaded value reaches the detail page. It stays
            // null if the load never assigns it.
            JobCostingDetails jobDetails = null;

            await LoadAction(async () =>
            {
                jobDetails = await DataService.GetJobOperationDetails(operation.SiOperationID.ToString());;
            },
            "Collecting Project Operation Details...");

            App.PushDetailAsync(new JobCostingDetail(jobDetails));
        }
    }
}
