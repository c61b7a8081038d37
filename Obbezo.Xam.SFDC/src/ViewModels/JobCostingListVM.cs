/*
 * Backs the projects list screen by loading job costing settings and then the current user's jobs
 * through the data service, and exposing a filtered copy for display. Two Live/Complete switches
 * stored in device preferences choose which job statuses appear. StatusChange saves and re-applies
 * them whenever jobs load. Load failures become alerts rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Obbezo.Xam.SFDC.Models.Enumerations.LoadAction.LoadAction;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels
{
    public class JobCostingListVM : XamNavigationViewModel
    {
        /// <summary>
        /// The switches are restored from preferences so they keep their last saved state; with
        /// nothing saved, live projects show and completed ones are hidden.
        /// </summary>
        private bool _liveEnabled = Preferences.Get("ProjectsLiveEnabled", true);
        private bool _completeEnabled = Preferences.Get("ProjectsCompleteEnabled", false);
        private List<JobCostingJob> _jobs;
        public List<JobCostingJob> Jobs
        {
            get
            {
                return _jobs;
            }
            set
            {
                if (Equals(Jobs, value)) { return; }
                _jobs = value;
                OnPropertyChanged();
            }
        }

        private List<JobCostingJob> _filteredJobs;
        public List<JobCostingJob> FilteredJobs
        {
            get
            {
                return _filteredJobs;
            }
            set
            {
                if (Equals(FilteredJobs, value)) { return; }
                _filteredJobs = value;
                OnPropertyChanged();
            }
        }

        public bool LiveEnabled
        {
            get => _liveEnabled;
            set
            {
                if (_liveEnabled == value) { return; }
                _liveEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool CompleteEnabled
        {
            get => _completeEnabled;
            set
            {
                if (_completeEnabled == value) { return; }
                _completeEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This is a public field rather than a property, so replacing it raises no change
        /// notification; CollectSettings swaps in a fresh list before each load.
        /// </summary>
        public List<JobCostingSetting> Settings = new List<JobCostingSetting>();

        public JobCostingListVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
            // Setup is async void, so the constructor returns while settings and jobs are still
            // loading.
            Setup();
        }

        private async void Setup()
        {
            IsBusy = true;
            await CollectSettings();
            await CollectJobs();
            IsBusy = false;
        }

        public async Task CollectSettings()
        {
            // The list is reset first so a failed load leaves an empty list rather than the
            // previous settings.
            Settings = new List<JobCostingSetting>();     
            try
            {
                await LoadAction(async () =>
                {
                    Settings = await DataService.GetJCSettings();
                }, "Collecting Settings...");
            }
            catch (Exception)
            {
                // A failure is reported as an alert and swallowed, so Setup still goes on to
                // collect jobs.
                IsBusy = false;
                RequestAlert("Projects Error", "Unable to collect project settings. Check connection and try again.", "OK");
            }
        }

        public async Task CollectJobs()
        {
            Jobs = new List<JobCostingJob>();
            UserLogin currentUser = AppContext.Instance.CurrentUserLogin;

            try
            {
                await LoadAction(async () =>
                {
                    List<JobCostingJob> jobsCollect = await DataService.GetJCJobs(currentUser);
                    Jobs = jobsCollect;
                }, "Collecting Projects...");
                
            }
            catch (Exception)
            {
                IsBusy = false;
                RequestAlert("Projects Error", "Unable to collect project details. Check connection and try again.", "OK");
            }
            // This runs whether or not the load succeeded; after a failure Jobs is the empty list
            // set above, so FilteredJobs becomes empty too.
            StatusChange();
        }

        public async void JobSelected(JobCostingJob job)
        {
            App.PushDetailAsync(new Views.JobCostingDetail(job));
        }

        public void FilterJobs(object value)
        {

            // No selection restores every job, without re-applying the Live/Complete filter from
            // StatusChange.
            if(value == null)
            {
                FilteredJobs = new List<JobCostingJob>(Jobs);
                return;
            }
            else
            {
                // The value must be a JobCostingJob; matching is by JobNumber, so every job
                // sharing that number is kept.
                JobCostingJob selectedJob = (JobCostingJob)value;
                FilteredJobs = new List<JobCostingJob>(Jobs.Where(x => x.JobNumber == selectedJob.JobNumber).ToList());
            }
        }

        public void StatusChange()
        {
            Preferences.Set("ProjectsLiveEnabled", LiveEnabled);
            Preferences.Set("ProjectsCompleteEnabled", CompleteEnabled);
            if (Jobs != null)
            {
                // When only one switch is on, jobs are kept by an exact, case-sensitive status
                // match; for example Live on and Complete off keeps jobs whose Status is "Live".
                // Both on or both off fall through to showing every job.
                if (LiveEnabled && !CompleteEnabled)
                {
                    FilteredJobs = new List<JobCostingJob>(Jobs.Where(x => x.Status == "Live").ToList());
                    return;
                }
                else if (!LiveEnabled && CompleteEnabled)
                {
                    FilteredJobs = new List<JobCostingJob>(Jobs.Where(x => x.Status == "Complete").ToList());
                    return;
                }
                else
                {
                    FilteredJobs = new List<JobCostingJob>(Jobs);
                }
            }
        }
    }
}
