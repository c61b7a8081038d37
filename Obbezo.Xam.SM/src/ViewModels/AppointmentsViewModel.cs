/*
 * Builds the appointments list screen. Each load reads two settings, gathers work, travel and
 * non-case appointments from the local repository, groups them by date through
 * AppointmentCoordinator and orders the groups by start. FilterFunction supplies the row
 * predicate, and toggling HidePast or HideComplete re-runs FilterList through the view model's own
 * PropertyChanged handler. Selecting an item replaces the main page with a case or ad hoc case
 * page, and a "DataSynced" message triggers a reload. A separate command builds a local ad hoc
 * work appointment with negative random IDs and opens it.
 */
using FormsToolkit;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Infrastructure;
using Obbezo.Xam.SM.Views;
using Syncfusion.SfSchedule.XForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class AppointmentsViewModel : GroupedListWithSearchVM<AppointmentGroup, IAppointment>
    {
        private IActivityUICoordinator ActivityUICoordinator;

        #region Properties (and backing members)

        /// <summary>
        /// Refreshed from app settings on every load; the setter only notifies when the value
        /// actually changes.
        /// </summary>
        private bool _allowAdHocCases = false;
        public bool AllowAdHocCases
        {
            get => _allowAdHocCases;
            set
            {
                if (_allowAdHocCases == value)
                {
                    return;
                }

                _allowAdHocCases = value;

                OnPropertyChanged(nameof(AllowAdHocCases));
            }
        }

        private bool _hidePast = true;
        public bool HidePast
        {
            get => _hidePast;
            set
            {
                if (_hidePast == value)
                {
                    return;
                }

                // HasFilter and FilterFunction are announced before HidePast, because the HidePast
                // notification is what makes the handler call FilterList.
                _hidePast = value;
                OnPropertyChanged(nameof(HasFilter));
                OnPropertyChanged(nameof(FilterFunction));
                OnPropertyChanged(nameof(HidePast));
            }
        }


        private bool _hideComplete = true;
        public bool HideComplete
        {
            get => _hideComplete;
            set
            {
                if (_hideComplete == value)
                {
                    return;
                }

                _hideComplete = value;
                OnPropertyChanged(nameof(HasFilter));
                OnPropertyChanged(nameof(FilterFunction));
                OnPropertyChanged(nameof(HideComplete));
            }
        }

        /// <summary>
        /// Refreshed from the equipment setting on every load, like AllowAdHocCases.
        /// </summary>
        private bool _showEquipment = false;
        public bool ShowEquipment
        {
            get => _showEquipment;
            set
            {
                if (_showEquipment == value)
                {
                    return;
                }

                _showEquipment = value;
                OnPropertyChanged(nameof(ShowEquipment));
            }
        }

        #endregion

        #region Constructors

        public AppointmentsViewModel(
            IUnitOfWork uow,
            ILocalRepository repo,
            IActivityUICoordinator activityUICoordinator,
            IErrorHandler errorHandler)
            : base(uow, repo, errorHandler)
        {
            Title = "Appointments";

            ActivityUICoordinator = activityUICoordinator;
            // Listening to its own notifications is how the two hide toggles lead to re-filtering.
            PropertyChanged += AppointmentsViewModel_PropertyChanged;
            // Any "DataSynced" message reloads the list, passing true to LoadData.
            AddSubscription("DataSynced", async (nothing) =>
            {
                await LoadData(true);
            });

            ItemSelectedCommand = new NoOverlapCommand(OpenCaseAppointment);
            CalendarCommand = new NoOverlapCommand(CalendarAction);
        }

        #endregion

        #region Actions

        /// <summary>
        /// Only the two hide toggles re-filter here; other property changes pass through untouched.
        /// </summary>
        private void AppointmentsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(HidePast):
                case nameof(HideComplete):
                    FilterList();
                    break;
            }
        }

        /// <summary>
        /// If tracking is not yet granted it asks the user and forwards the answer to
        /// MyImplementation; otherwise it forwards the granted status directly.
        /// </summary>
        private async void CheckPermissioniOS()
        {
            var request = DependencyService.Get<IAppTrackingTransparencyPermission>();
            var status = await request.CheckStatusAsync();
            if (status != PermissionStatus.Granted)
            {
                request.RequestAsync((s) => MyImplementation(s));
            }
            else
            {
                MyImplementation(status);
            }
        }

        /// <summary>
        /// Shows an alert for any status other than Granted and does nothing when granted.
        /// </summary>
        private void MyImplementation(PermissionStatus status)
        {
            if (status != PermissionStatus.Granted)
            {
                MessagingService.Current.SendMessage(
                    "DisplayAlert",
                    new MessagingServiceAlert
                    {
                        Message = "Tracking is turned off!",
                        Cancel = "OK",
                        Title = "Alert",
                    });
            }
        }

        public override string LoadingMessage => "Loading Appointments";

        /// <summary>
        /// Runs inside LoadAction with a loading message; any exception, including the missing-case
        /// one, reaches the catch below and goes to ErrorHandler.
        /// </summary>
        private async void OpenCaseAppointment(object item)
        {
            try
            {
                await LoadAction(async () =>
                {
                    if (item is CaseAppointment)
                    {
                        var app = item as CaseAppointment;

                        // A case appointment whose Case did not load cannot be opened, so the case
                        // number is put in the error text instead.
                        if (app.Case == null) throw new Exception("Unable to find Case " + app.CaseNumber + ", it may be complete.");

                        var tcs = new TaskCompletionSource<bool>();

                        // The WorkAppointment test sits inside the CaseAppointment branch, so ad
                        // hoc work appointments go to the ad hoc page and every other case
                        // appointment goes to the case overview.
                        if ((item is WorkAppointment) && (item as WorkAppointment).AdHoc)
                        {
                            // ContinueWith casts the created page to Page so SetMainPageAsync gets
                            // a Page-returning factory.
                            await App.SetMainPageAsync(() => AdHocCaseMasterPage.Create(item as WorkAppointment).ContinueWith(c => (Page)c.Result));
                            tcs.TrySetResult(true);
                        }
                        else
                        {
                            await App.SetMainPageAsync(() => CaseMasterPage.Create(item as CaseAppointment, MenuType.Overview).ContinueWith(c => (Page)c.Result));
                            tcs.TrySetResult(true);
                        }

                        // tcs is already completed just above, so this await returns at once.
                        await tcs.Task;
                    }
                    else if (item != null && item is NonCaseAppointment)
                    {

                    }
                    else
                    {
                        // Reached for null or any unrecognised type; for null the type part of the
                        // message is empty.
                        MessagingService.Current.SendMessage(
                            "DisplayAlert",
                            new MessagingServiceAlert
                            {
                                Message = $"Unexpected or empty item, type - {item?.GetType()}",
                                Cancel = "OK",
                                Title = "Error",
                            });
                    }
                }, "Loading Appointment");
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, "", false);
            }
        }

        #region Command: Calendar Command

        private ICommand _calendarCommand;
        public ICommand CalendarCommand {
            get => _calendarCommand;
            private set
            {
                // Equal assignments are ignored, so no notification fires for them.
                if (object.Equals(_calendarCommand, value)) return;
                _calendarCommand = value;
                OnPropertyChanged(nameof(CalendarCommand));
            }
        }

        private async void CalendarAction()
        {
            try
            {
                // Pushes the calendar page onto navigation; failures are passed to ErrorHandler
                // rather than thrown.
                await this.PushAsync(new SfCalendarPage());
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, "", false);
            }
        }

        #endregion

        #region Command: Item Selected Command

        /// <summary>
        /// Get-only; assigned once in the constructor.
        /// </summary>
        public override ICommand ItemSelectedCommand { get; }
        
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Does its work synchronously and wraps the result in a completed task.
        /// </summary>
        protected override Task<IEnumerable<AppointmentGroup>> LoadDataInternal()
        {
            AllowAdHocCases = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.AllowAdHocCases);

            ShowEquipment = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.ShowEquipmentOnAppointmentsList);

            // Work and travel appointments are loaded with their children populated, while
            // non-case ones are not.
            List<IAppointment> appointments = LocalRepo.QueryList<WorkAppointment>(populateChildren: true).Cast<IAppointment>().ToList();
            appointments.AddRange(LocalRepo.QueryList<TravelAppointment>(populateChildren: true).Cast<IAppointment>());
            appointments.AddRange(LocalRepo.QueryList<NonCaseAppointment>().Cast<IAppointment>());

            // The flag is cleared before the alert so the sync problem is reported once, and the
            // message text is emptied afterwards.
            if (App.LoginError)
            {
                App.LoginError = false;

                MessagingService.Current.SendMessage(
                    "DisplayAlert",
                    new MessagingServiceAlert
                    {
                        Message = "Something went wrong during the sync process. Please sync the app again.\n" + App.LoginErrorMessage,
                        Cancel = "OK",
                        Title = "Alert",
                    });

                App.LoginErrorMessage = string.Empty;
            }

            // Groups are ordered by DateGroupStart so earlier dates are listed first.
            return Task.FromResult<IEnumerable<AppointmentGroup>>(AppointmentCoordinator.GroupAppointments(appointments).OrderBy(c => c.DateGroupStart));
        }

        #region Command: New Ad Hoc Case Command

        /// <summary>
        /// Expression-bodied, so each read of the property builds a new Command.
        /// </summary>
        public ICommand NewAdHocCaseCommand => new Command(async () => {
            var rnd = new Random();
            // NextDouble is in [0,1), so the ID falls between about -long.MaxValue and 0; for
            // example 0.5 gives roughly -4.61e18. The same value is used for the appointment's
            // SiSMCaseID and for the case's SiSMCaseId so the two match.
            long newId = (long)(-rnd.NextDouble() * 9223372036854775807); // A large negative random number
            // Both booked times are midnight today, and the appointment ID is drawn separately
            // from the case ID.
            WorkAppointment newAdHoc = new WorkAppointment
            {
                BookedStartTime = DateTime.Today,
                BookedEndTime = DateTime.Today,
                ObbezoAppointmentID = (long)(-rnd.NextDouble() * 9223372036854775807),
                AdHoc = true,
                AppointmentType = AppointmentType.Work,
                Confirmed = true,
                CaseNumber = "Ad Hoc - TBA",
                SiSMCaseID = newId,
                Case = new CaseModel
                {
                    CaseNumber = "Ad Hoc - TBA",
                    CallDate = DateTime.Now,
                    SiSMCaseId = newId
                }
            };
            // Waits for the ad hoc page to be built, then makes it the main page.
            App.SetMainPage(await AdHocCaseMasterPage.Create(newAdHoc));
        });

        #endregion

        /// <summary>
        /// True when either hide toggle is on, even without any search text.
        /// </summary>
        protected override bool HasFilter => base.HasFilter || HidePast || HideComplete;

        /// <summary>
        /// Builds a new compiled predicate on each read, starting from always-true.
        /// </summary>
        protected override Func<IAppointment, bool> FilterFunction
        {
            get
            {
                var pred = PredicateBuilder.True<IAppointment>();

                // Search text takes over: matching complete or past items are shown even when the
                // toggles are on.
                if (!String.IsNullOrEmpty(FilterText))
                {
                    pred = pred.And(c => c.SearchFunction(c, FilterText));
                }
                else
                {
                    if (HideComplete)
                    {
                        pred = pred.And(c => !c.IsComplete);
                    }

                    if (HidePast)
                    {
                        // Keeps items ending at or after midnight today, or being attended. For
                        // example, one that ended yesterday at 17:00 is hidden, while one that
                        // ended today at 08:00 stays.
                        pred = pred.And(c => c.EndTime >= DateTime.Today || c.IsAttending);
                    }
                }

                return pred.Compile();
            }
        }

        #endregion
    }
}
