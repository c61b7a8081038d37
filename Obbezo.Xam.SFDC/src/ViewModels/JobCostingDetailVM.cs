/*
 * Drives a drill-down for one job: choosing a phase, stage or activity clears every deeper list
 * and loads the next level from DataService, down to the current user's operations under a chosen
 * header. The chosen header and operation outlive a change of level only when KeepSelectionUnder
 * finds that they belong under the new level, which lets the screen reopen at an operation.
 * SetOperationState ties OperationActive, the two button flags and the one-second timer to the
 * chosen operation. StartOperation and StopOperation post to the service and then re-read the
 * operation through RefreshSelectedOperation, so the state comes from the server. Dispose stops
 * the timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Acr.UserDialogs;
using FormsToolkit;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Xam.SFDC.Models.Web;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Xamarin.Forms;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels
{
    /// <summary>
    /// View model for a project (job costing job): its phases, then the stages of the chosen
    /// phase, the activities of the chosen stage, the operation headers of the chosen activity and
    /// the current user's operations under the chosen header, which can be started and stopped.
    /// </summary>
    public class JobCostingDetailVM : XamNavigationViewModel
    {
        #region Property bindings
        /// <summary>
        /// Must be set before CollectPhases runs, since that reads Job.JobID; Reset reloads phases
        /// only when a job is present.
        /// </summary>
        JobCostingJob job;
        public JobCostingJob Job
        {
            get => job;
            set
            {
                if (Equals(job, value))
                    return;
                job = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays null until CollectPhases fills it; Reset treats null as "never loaded" and fetches
        /// again.
        /// </summary>
        ObservableCollection<JobCostingPhase> phases;
        public ObservableCollection<JobCostingPhase> Phases
        {
            get => phases;
            set
            {
                if (Equals(phases, value))
                    return;
                phases = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to null whenever a different phase is chosen, then refilled by PhaseSelected.
        /// </summary>
        ObservableCollection<JobCostingStage> stages;
        public ObservableCollection<JobCostingStage> Stages
        {
            get => stages;
            set
            {
                if (Equals(stages, value))
                    return;
                stages = value;
                OnPropertyChanged();
            }
        }

        ObservableCollection<JobCostingActivity> activities;
        public ObservableCollection<JobCostingActivity> Activities
        {
            get => activities;
            set
            {
                if (Equals(activities, value))
                    return;
                activities = value;
                OnPropertyChanged();
            }
        }

        ObservableCollection<JobCostingOperationHeader> operationHeaders;
        public ObservableCollection<JobCostingOperationHeader> OperationHeaders
        {
            get => operationHeaders;
            set
            {
                if (Equals(operationHeaders, value))
                    return;
                operationHeaders = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds only the current user's operations under SelectedOperationHeader;
        /// RefreshSelectedOperation reloads it after each start or stop.
        /// </summary>
        ObservableCollection<JobCostingOperation> subOperations;
        public ObservableCollection<JobCostingOperation> SubOperations
        {
            get => subOperations;
            set
            {
                if (Equals(subOperations, value))
                    return;
                subOperations = value;
                OnPropertyChanged();
            }
        }

        JobCostingPhase selectedPhase;
        public JobCostingPhase SelectedPhase
        {
            get => selectedPhase;
            set
            {
                if (Equals(selectedPhase, value))
                    return;
                selectedPhase = value;
                OnPropertyChanged();
            }
        }

        JobCostingStage selectedStage;
        public JobCostingStage SelectedStage
        {
            get => selectedStage;
            set
            {
                if (Equals(selectedStage, value))
                    return;
                selectedStage = value;
                OnPropertyChanged();
            }
        }

        JobCostingActivity selectedActivity;
        public JobCostingActivity SelectedActivity
        {
            get => selectedActivity;
            set
            {
                if (Equals(selectedActivity, value))
                    return;
                selectedActivity = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// May survive a change of phase, stage or activity through KeepSelectionUnder;
        /// RefreshSelectedOperation uses whether it is set to choose how to re-read the operation.
        /// </summary>
        JobCostingOperationHeader selectedOperationHeader;
        public JobCostingOperationHeader SelectedOperationHeader
        {
            get => selectedOperationHeader;
            set
            {
                if (Equals(selectedOperationHeader, value))
                    return;
                selectedOperationHeader = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The operation that StartOperation and StopOperation act on; the timer reads its
        /// StartTime.
        /// </summary>
        JobCostingOperation selectedSubOperation;
        public JobCostingOperation SelectedSubOperation
        {
            get => selectedSubOperation;
            set
            {
                if (Equals(selectedSubOperation, value))
                    return;
                selectedSubOperation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Mirrors the selected operation's IsActive, through SetOperationState; StartOperation
        /// does nothing while it is true, and StopOperation does nothing while it is false.
        /// </summary>
        bool operationActive;
        public bool OperationActive
        {
            get => operationActive;
            set
            {
                if (operationActive == value)
                    return;
                operationActive = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Derived in SetOperationState: true only when an operation is selected and it is not
        /// running.
        /// </summary>
        bool startButtonEnabled;
        public bool StartButtonEnabled
        {
            get => startButtonEnabled;
            set
            {
                if (startButtonEnabled == value)
                    return;
                startButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        bool endButtonEnabled;
        public bool EndButtonEnabled
        {
            get => endButtonEnabled;
            set
            {
                if (endButtonEnabled == value)
                    return;
                endButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as an empty collection rather than null, so StartOperation can read Rates.Count
        /// before any rates were loaded; SubOperationSelected also turns a null result into an
        /// empty collection.
        /// </summary>
        ObservableCollection<Rate> rates = new ObservableCollection<Rate>();
        public ObservableCollection<Rate> Rates
        {
            get => rates;
            set
            {
                if (Equals(rates, value))
                    return;
                rates = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Preset by SubOperationSelected; StartOperation asks the user for a rate only when this
        /// is null and there are several rates.
        /// </summary>
        Rate selectedRate;
        public Rate SelectedRate
        {
            get => selectedRate;
            set
            {
                if (Equals(selectedRate, value))
                    return;
                selectedRate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Elapsed time as hh:mm:ss while the operation runs; set to empty whenever
        /// SetOperationState stops the timer.
        /// </summary>
        string currentActiveTime;
        public string CurrentActiveTime
        {
            get => currentActiveTime;
            set
            {
                if (string.Equals(currentActiveTime, value))
                    return;
                currentActiveTime = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set while the page is shown; the timer only counts then.
        /// </summary>
        bool isVisible;
        public bool IsVisible
        {
            get => isVisible;
            set
            {
                if (isVisible == value)
                    return;
                isVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// StopOperation sets this false and then true, so a change notification is raised on every
        /// stop, even when the flag was already true.
        /// </summary>
        bool activityStoppedPopup;
        public bool ActivityStoppedPopup
        {
            get => activityStoppedPopup;
            set
            {
                if (activityStoppedPopup == value)
                    return;
                activityStoppedPopup = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Shows the time the selected operation has been running, once a second.
        /// </summary>
        public Timer Timer { get; }

        /// <summary>
        /// The timer is created stopped; only SetOperationState starts it, when an active operation
        /// is selected.
        /// </summary>
        public JobCostingDetailVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
            Timer = new Timer(1000);
            Timer.Elapsed += TimerIntervalElapsed;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so CurrentActiveTime changes
        /// off the UI thread. Example: a StartTime of 09:15:00 read at 10:20:05 gives 01:05:05; the
        /// colons are escaped because a custom TimeSpan format does not accept literal colons.
        /// </summary>
        private void TimerIntervalElapsed(object sender, ElapsedEventArgs e)
        {
            if (IsVisible && OperationActive && SelectedSubOperation != null)
            {
                var elapsed = DateTime.Now - SelectedSubOperation.StartTime;
                CurrentActiveTime = $"{elapsed:hh\\:mm\\:ss}";
            }
        }

        #region Levels
        /// <summary>
        /// Loads the job's phases. Called from the page constructor, so it runs as async void.
        /// </summary>
        public async void CollectPhases()
        {
            IsBusy = true;
            try
            {
                await LoadAction(async () =>
                {
                    Phases = await DataService.GetJobPhases(Job.JobID);
                }, "Collecting Phases...");
            }
            catch (Exception ex)
            {
                // Failures become an alert rather than an exception, which matters because this
                // method is async void.
                RequestAlert("Projects Error", "Unable to collect project phases. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                // Runs in finally, so IsBusy is cleared after a failed load as well.
                IsBusy = false;
            }
        }

        public async Task PhaseSelected(JobCostingPhase phase)
        {
            // A null pick, as raised when a list clears its selection, leaves everything
            // unchanged.
            if (phase == null)
                return;

            // Every deeper list and level is cleared before loading, so stages or activities of
            // the previous phase are never shown under the new one. The header and operation are
            // left to KeepSelectionUnder.
            SelectedPhase = phase;
            SelectedStage = null;
            Stages = null;
            SelectedActivity = null;
            Activities = null;
            OperationHeaders = null;
            SubOperations = null;
            // Example: an operation whose SiJobPhaseID is 7 is kept when phase 7 is chosen, and
            // cleared, with its timer stopped, when phase 8 is chosen.
            KeepSelectionUnder(h => h.JobPhaseID == phase.ID, o => o.SiJobPhaseID == phase.ID);

            try
            {
                await LoadAction(async () =>
                {
                    Stages = await DataService.GetJobStages(phase.ID);
                }, "Collecting Stages...");
            }
            catch (Exception ex)
            {
                RequestAlert("Projects Error", "Unable to collect phase stages. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
        }

        public async Task StageSelected(JobCostingStage stage)
        {
            if (stage == null)
                return;

            // Follows the same pattern as PhaseSelected one level down; Stages and the chosen
            // phase stay as they are.
            SelectedStage = stage;
            SelectedActivity = null;
            Activities = null;
            OperationHeaders = null;
            SubOperations = null;
            // Keeps the header and operation only when they belong to this stage.
            KeepSelectionUnder(h => h.JobStageID == stage.ID, o => o.SiJobStageID == stage.ID);

            try
            {
                await LoadAction(async () =>
                {
                    Activities = await DataService.GetJobActivities(stage.ID);
                }, "Collecting Activities...");
            }
            catch (Exception ex)
            {
                RequestAlert("Projects Error", "Unable to collect stage activities. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
        }

        /// <summary>
        /// Loads the activity's operation headers. isActive tells that the selected operation of
        /// this activity (kept when the screen is reopened at it) is running, so it can be stopped
        /// straight away.
        /// </summary>
        public async Task ActivitySelected(JobCostingActivity activity, bool isActive = false)
        {
            if (activity == null)
                return;

            // Only the header list and operation list are cleared; the lists above stay.
            SelectedActivity = activity;
            OperationHeaders = null;
            SubOperations = null;
            // Keeps the header and operation only when they belong to this activity.
            KeepSelectionUnder(h => h.JobActivityID == activity.ID, o => o.SiJobActivityID == activity.ID);

            try
            {
                await LoadAction(async () =>
                {
                    OperationHeaders = await DataService.GetJobOperationHeaders(activity.ID);
                }, "Collecting Operations...");
            }
            catch (Exception ex)
            {
                RequestAlert("Projects Error", "Unable to collect activity operations. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }

            // Runs after the headers are loaded. If a running operation survived
            // KeepSelectionUnder, it is selected again to set the button state, start the timer
            // and load its rates; the call is not awaited because SubOperationSelected is async
            // void.
            if (isActive && SelectedSubOperation != null)
                SubOperationSelected(SelectedSubOperation);
        }

        /// <summary>
        /// Loads the current user's operations under the header.
        /// </summary>
        public async void OperationHeaderSelected(JobCostingOperationHeader operationHeader)
        {
            if (operationHeader == null)
                return;

            SelectedOperationHeader = operationHeader;
            // Clears the operation before loading, which stops the timer and disables both
            // buttons.
            ClearSelectedOperation();
            SubOperations = null;

            try
            {
                // The user is read once, before the load, and its ID limits the list to this
                // user's operations.
                var currentUser = AppContext.Instance.CurrentUserLogin;
                await LoadAction(async () =>
                {
                    SubOperations = await DataService.GetJobSubOperations(operationHeader.SiOperationHeaderID, currentUser.ID);
                }, "Collecting Operations...");
            }
            catch (Exception ex)
            {
                RequestAlert("Projects Error", "Unable to collect operations. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
        }

        /// <summary>
        /// Selects the operation to start or stop, with the cost rates the user can book it at.
        /// </summary>
        public async void SubOperationSelected(JobCostingOperation subOperation)
        {
            if (subOperation == null)
                return;

            SelectedSubOperation = subOperation;
            // The state is set before the rates load, so the buttons and the timer follow IsActive
            // at once, even if loading the rates then fails.
            SetOperationState(subOperation.IsActive);

            try
            {
                var currentUser = AppContext.Instance.CurrentUserLogin;
                await LoadAction(async () =>
                {
                    Rates = await DataService.GetCostRates(currentUser.ID) ?? new ObservableCollection<Rate>();
                }, "Collecting Cost Rates...");

                // Example: with rates 2 and 3 and a CostRateID of 3, rate 3 is chosen. With no
                // match and a single rate, that rate is chosen. With no match and several rates,
                // the value is null and StartOperation will ask.
                SelectedRate = Rates.FirstOrDefault(r => r.RateID == subOperation.CostRateID) ?? (Rates.Count == 1 ? Rates[0] : null);
            }
            catch (Exception ex)
            {
                RequestAlert("Projects Error", "Unable to collect cost rates. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
        }

        /// <summary>
        /// Back to the phases, with nothing selected.
        /// </summary>
        public void Reset()
        {
            // Unlike the level methods, this also clears the header, so no selection survives.
            SelectedPhase = null;
            SelectedStage = null;
            Stages = null;
            SelectedActivity = null;
            Activities = null;
            SelectedOperationHeader = null;
            OperationHeaders = null;
            SubOperations = null;
            ClearSelectedOperation();

            // Phases are fetched only when they were never loaded and a job is known.
            if (Phases == null && Job != null)
                CollectPhases();
        }

        /// <summary>
        /// A newly chosen level keeps the selected header and operation only when they lie under
        /// it (as when the screen is reopened at an operation); otherwise they are cleared.
        /// </summary>
        private void KeepSelectionUnder(Func<JobCostingOperationHeader, bool> keepHeader, Func<JobCostingOperation, bool> keepOperation)
        {
            // Each predicate is tested only against a non-null selection. Clearing the operation
            // goes through ClearSelectedOperation, so its rate, timer and buttons reset along with
            // it.
            if (SelectedOperationHeader != null && !keepHeader(SelectedOperationHeader))
                SelectedOperationHeader = null;

            if (SelectedSubOperation != null && !keepOperation(SelectedSubOperation))
                ClearSelectedOperation();
        }

        private void ClearSelectedOperation()
        {
            // Set to null before SetOperationState runs, so both button flags come out false.
            SelectedSubOperation = null;
            SelectedRate = null;
            SetOperationState(false);
        }

        /// <summary>
        /// Reads SelectedSubOperation, so callers must set it first. Example: with an operation
        /// selected and active true, Start is disabled, End is enabled and the timer runs; with
        /// active false, the timer stops and the time text is cleared.
        /// </summary>
        private void SetOperationState(bool active)
        {
            OperationActive = active;
            StartButtonEnabled = SelectedSubOperation != null && !active;
            EndButtonEnabled = SelectedSubOperation != null && active;

            if (active)
            {
                Timer.Start();
            }
            else
            {
                Timer.Stop();
                CurrentActiveTime = string.Empty;
            }
        }
        #endregion

        #region Start / stop
        /// <summary>
        /// Starts the selected operation for the current user at the chosen cost rate (asked for
        /// when the user has several and none is chosen).
        /// </summary>
        public async void StartOperation()
        {
            // Captured into a local, so the post and the refresh use this operation even if the
            // selection changes during the awaits.
            var operation = SelectedSubOperation;
            if (operation == null || OperationActive)
                return;

            try
            {
                var rate = SelectedRate;
                // The user is asked only when there are several rates and none is chosen. With no
                // rates at all, the rate stays null and rate ID 0 is posted.
                if (rate == null && Rates.Count > 1)
                {
                    var choice = await RequestChoice("Select Cost Rate", Rates.Select(r => r.Name).ToArray());
                    // The picked name is matched back to the first rate with that name; when none
                    // matches, the start is dropped without an alert.
                    rate = Rates.FirstOrDefault(r => r.Name == choice);
                    if (rate == null)
                        return;
                    SelectedRate = rate;
                }

                IsBusy = true;
                var currentUser = AppContext.Instance.CurrentUserLogin;
                HttpResponse result = null;
                await LoadAction(async () =>
                {
                    // The action is "New", with the rate's ID (or 0) and a stop reason of 0.
                    result = await DataService.PostJobCostingActivity(operation, currentUser, "New", rate?.RateID ?? 0, 0);
                }, "Starting Activity...");

                // Success requires a response whose HttpCode is exactly "OK"; a null result counts
                // as a failure.
                if (result != null && result.HttpCode == "OK")
                {
                    ShowToast("Activity Started Succesfully", "ObbezoGreen");
                    // The operation is re-read rather than being marked active locally, so the
                    // timer uses the StartTime from the server.
                    await RefreshSelectedOperation(operation.SiOperationID);
                }
                else
                {
                    RequestAlert("Activity Start Error", "The activity failed to start. Please try again", "OK", null);
                }
            }
            catch (Exception ex)
            {
                RequestAlert("Activity Start Error", "The activity failed to start.\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Stops (pauses) the selected running operation with the stop reason the user picks.
        /// </summary>
        public async void StopOperation()
        {
            var operation = SelectedSubOperation;
            // Only a running operation can be stopped.
            if (operation == null || !OperationActive)
                return;

            try
            {
                IsBusy = true;
                List<StopReason> stopReasons = null;
                await LoadAction(async () =>
                {
                    stopReasons = await DataService.GetStopReasons();
                }, "Collecting Stop Reasons...");

                // Stays 0 when the service returns no stop reasons; the stop then goes ahead
                // without asking the user.
                long stopReasonID = 0;
                if (stopReasons != null && stopReasons.Count > 0)
                {
                    var choice = await RequestChoice("Select Stop Reason", stopReasons.Select(r => r.Name).ToArray());
                    var reason = stopReasons.FirstOrDefault(r => r.Name == choice);
                    // A pick that matches no reason name drops the stop without an alert; finally
                    // still clears IsBusy.
                    if (reason == null)
                        return;
                    stopReasonID = reason.ReasonID;
                }

                var currentUser = AppContext.Instance.CurrentUserLogin;
                HttpResponse result = null;
                await LoadAction(async () =>
                {
                    // The action is "End", with the operation's own CostRateID rather than
                    // SelectedRate.
                    result = await DataService.PostJobCostingActivity(operation, currentUser, "End", operation.CostRateID, stopReasonID);
                }, "Stopping Activity...");

                if (result != null && result.HttpCode == "OK")
                {
                    ActivityStoppedPopup = false;
                    ActivityStoppedPopup = true;
                    // Re-reading the operation brings back IsActive false, which stops the timer
                    // and re-enables Start.
                    await RefreshSelectedOperation(operation.SiOperationID);
                }
                else
                {
                    RequestAlert("Activity Stop Error", "The activity failed to stop. Please try again", "OK", null);
                }
            }
            catch (Exception ex)
            {
                RequestAlert("Activity Stop Error", "The activity failed to stop.\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reads the operation again (its activity and start time change with a start or stop)
        /// and selects it.
        /// </summary>
        private async Task RefreshSelectedOperation(long siOperationID)
        {
            JobCostingOperation refreshed = null;

            // With a header selected, the whole list is reloaded and the operation is found in it;
            // without one, it is read on its own by ID, passed as a string.
            if (SelectedOperationHeader != null)
            {
                var currentUser = AppContext.Instance.CurrentUserLogin;
                var header = SelectedOperationHeader;
                await LoadAction(async () =>
                {
                    SubOperations = await DataService.GetJobSubOperations(header.SiOperationHeaderID, currentUser.ID);
                }, "Collecting Operations...");
                // Matched by SiOperationID; when it is not found, the selection and state are left
                // as they were.
                refreshed = SubOperations?.FirstOrDefault(o => o.SiOperationID == siOperationID);
            }
            else
            {
                JobCostingDetails details = null;
                await LoadAction(async () =>
                {
                    details = await DataService.GetJobOperationDetails(siOperationID.ToString());
                }, "Collecting Operation...");
                refreshed = details?.JobOperation;
            }

            // A null result leaves the previous operation and state in place.
            if (refreshed != null)
            {
                SelectedSubOperation = refreshed;
                SetOperationState(refreshed.IsActive);
            }
        }

        /// <summary>
        /// Asks the user to pick one of the items; gives the item's text, or the cancel text.
        /// </summary>
        private Task<string> RequestChoice(string title, string[] items)
        {
            // The task completes only when the DisplayBlockingQuestion subscriber calls
            // OnCompleted. TrySetResult stops a second call from throwing.
            var tcs = new TaskCompletionSource<string>();
            MessagingService.Current.SendMessage("DisplayBlockingQuestion", new MessagingServiceChoice
            {
                Title = title,
                Cancel = "Cancel",
                Items = items,
                OnCompleted = (choice) => tcs.TrySetResult(choice)
            });
            // Gives either the picked item's text or "Cancel"; callers tell them apart by matching
            // the text against their items.
            return tcs.Task;
        }

        private void ShowToast(string message, string colourKey)
        {
            var toast = new ToastConfig(message);
            // colourKey must name a Color in the application's resources; otherwise the lookup or
            // the cast throws. In StartOperation that throw is caught and shown as the start-error
            // alert.
            toast.BackgroundColor = (Color)Application.Current.Resources[colourKey];
            UserDialogs.Instance.Toast(toast);
        }
        #endregion

        /// <summary>
        /// The page disposes the view model when it disappears; the timer stops with it.
        /// </summary>
        public override void Dispose()
        {
            // Stops the timer first, so no further Elapsed ticks update this view model after it
            // is disposed.
            Timer.Stop();
            base.Dispose();
        }
    }
}
