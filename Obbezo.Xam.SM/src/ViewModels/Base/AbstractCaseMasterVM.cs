/*
 * Drives the slide-out menu for one case appointment. A subclass supplies the menu items, and this
 * class maps each selected item to a page, builds that page on first request and caches it in a
 * dictionary keyed by menu type. Navigation is done by a handler passed to the constructor, which
 * receives GetPage so it can get or build the target page. Messages for sync, menu refresh,
 * activity changes and case-view requests keep the badges, sync time and current-activity frame up
 * to date. Appointment, CurrentActivity and the page cache are shared by the commands, GetPage and
 * the message handlers.
 */
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Activities;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels.Base
{
    /// <summary>
    /// Base View Model for displaying the menu & tracking functionality related to an individual appointment's Case.
    /// </summary>
    public abstract class AbstractCaseMasterVM : ListVM<SiMenuItem>, IDisposable
    {
        /// <summary>
        /// Navigation handler used by various menu items to move the app from the menu to other pages.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="getPageMethod"></param>
        /// <returns></returns>
        public delegate Task NavigationHandler(MenuType type, Func<MenuType, Task<Page>> getPageMethod);

        /// <summary>
        /// Filled only by GetPage. Nothing here removes entries, so a page built once is reused for
        /// the life of this view model, and later setting changes do not affect pages already
        /// built.
        /// </summary>
        private Dictionary<MenuType, NavigationPage> _Pages;

        /// <summary>
        /// Dictionary containing references to all of the menu item pages.
        /// </summary>
        private Dictionary<MenuType, NavigationPage> Pages
        {
            get { return _Pages; }
            set
            {
                if (Equals(_Pages, value))
                {
                    return;
                }

                _Pages = value;
                OnPropertyChanged("Pages");
            }
        }

        /// <summary>
        /// Returns the appropriate image to be used as the menu icon.
        /// </summary>
        public string Image
        {
            // Travel appointments get the van icon and all others get the wrench. The value is
            // computed on each read, which is why the Appointment setter raises "Image".
            get { return this.Appointment is TravelAppointment ? MaterialIcons.Instance.VanUtility : MaterialIcons.Instance.Wrench; }
        }

        private CaseAppointment _Appointment;

        /// <summary>
        /// References the primary Work or Travel assignment for which this menu was created.
        /// </summary>
        public CaseAppointment Appointment
        {
            get { return _Appointment; }
            set
            {
                if (Equals(_Appointment, value))
                {
                    return;
                }

                _Appointment = value;

                // Changes to the appointment reference require us to refresh the appointment's image
                OnPropertyChanged("Image");
                // ShowCurrentActivity compares the current activity with this appointment's time
                // bookings, so it must be re-read when the appointment changes.
                OnPropertyChanged("ShowCurrentActivity");
                OnPropertyChanged("Appointment");
            }
        }

        private IActivityUICoordinator _ActivityUICoordinator;

        /// <summary>
        /// Reference to the dialog/alert helper class for activity tracking.
        /// </summary>
        private IActivityUICoordinator ActivityUICoordinator
        {
            get { return _ActivityUICoordinator; }
            set
            {
                if (Equals(_ActivityUICoordinator, value))
                {
                    return;
                }

                _ActivityUICoordinator = value;
                // The command getters return a new Command on each read, so raising these
                // notifications makes bindings fetch fresh commands.
                OnPropertyChanged("ActivityDrilldownCommand");
                OnPropertyChanged("ChangeActivityCommand");
                OnPropertyChanged("ActivityUICoordinator");
            }
        }

        /// <summary>
        /// Set once by the constructor. ItemSelectedCommand calls it with GetPage as the page
        /// factory.
        /// </summary>
        private NavigationHandler _NavMethod;

        #region Overrides

        /// <summary>
        /// Method to handle load the menu items themselves.
        /// </summary>
        protected abstract override Task<IEnumerable<SiMenuItem>> LoadDataInternal();

        private NavigationHandler NavMethod
        {
            get { return _NavMethod; }
            set
            {
                if (Equals(_NavMethod, value))
                {
                    return;
                }

                _NavMethod = value;
                OnPropertyChanged("NavMethod");
            }
        }

        /// <summary>
        /// An empty message means no loading text is shown while the menu items load.
        /// </summary>
        public override string LoadingMessage
        {
            get { return ""; }
        }

        /// <summary>
        /// Can be used to determine whether to show the activity frame on the UI.
        /// </summary>
        public bool ShowCurrentActivity
        {
            get
            {
                // Do not show the current activity if it is tracking time against the same appointment being accessed.
                IEnumerable<long> activeTimeBookingIDs = Appointment?.AppointmentTimeBookings?.Select(c => c.TimeBookingID);
                // For example, if the appointment has bookings 10 and 12 and the activity's
                // ForeignID is 12, Contains is true and the flag is false. With ForeignID 20 it is
                // true. When the appointment or its bookings are null, the comparison is null ==
                // false, which gives false, so the frame is hidden. A null activity uses -1 as its
                // ID.
                bool showCurrentActivity = activeTimeBookingIDs?.Contains(CurrentActivity?.ForeignID ?? -1) == false;

                // Only show if the user is actually in an active Activity state.
                showCurrentActivity &= (CurrentActivity?.Active).GetValueOrDefault();

                // Both conditions must hold: the activity belongs to a different booking and it is
                // Active.
                return showCurrentActivity;
            }
        }

        /// <summary>
        /// Starts as the app-wide activity at construction time. The ActivityChanged subscription
        /// replaces it later.
        /// </summary>
        private UserActivity _CurrentActivity = SMAppContext.Instance.CurrentUserActivity;
        public UserActivity CurrentActivity
        {
            get { return _CurrentActivity; }
            set
            {
                if (Equals(_CurrentActivity, value))
                {
                    return;
                }

                _CurrentActivity = value;

                // Changes to the activity may require the referenced commands to be refreshed
                OnPropertyChanged("ShowCurrentActivity");
                OnPropertyChanged("ActivityDrilldownCommand");
                OnPropertyChanged("ChangeActivityCommand");
                OnPropertyChanged("CurrentActivity");
            }
        }
        #endregion

        /// <summary>
        /// A new Command is created on each read. For an enabled item, navigation is moved to the
        /// main thread. The TaskCompletionSource lets the outer lambda wait until NavMethod has
        /// finished there.
        /// </summary>
        public override ICommand ItemSelectedCommand
        {
            get
            {
                return new Command<SiMenuItem>(
                    async (item) =>
                    {
                        if (item.IsEnabled)
                        {
                            var tcs = new TaskCompletionSource<bool>();

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavMethod(item.MenuType, GetPage);
                                tcs.TrySetResult(true);
                            });

                            await tcs.Task;
                        }
                        else
                        {
                            // Clearing the selection for a disabled item leaves the menu without a
                            // highlighted entry.
                            SelectedItem = null;
                        }
                    });
            }
        }

        public string LastSyncDate
        {
            get
            {
                // Shows day/month and 24-hour time, for example "07/03 14:05", or an empty string
                // when no sync time is stored.
                return SMAppContext.Instance.LastSyncDate?.ToString("dd/MM HH:mm") ?? "";
            }
        }

        #region Constructors
        /// <summary>
        /// app must be non-null because its CaseNumber is read first. The coordinator and
        /// appointment are assigned before any subscription is registered, so handlers can rely on
        /// them.
        /// </summary>
        public AbstractCaseMasterVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler,
            IActivityUICoordinator activityUICoordinator, CaseAppointment app, NavigationHandler NavigateMethod) :
            base(uow, repo, errorHandler)
        {

            Title = app.CaseNumber;

            if (string.IsNullOrEmpty(Title))
            {
                // Used when the case number is null or empty, so the menu title is never blank.
                Title = "???";
            }

            ActivityUICoordinator = activityUICoordinator;
            Appointment = app;

            Icon = "slideout.png";

            // Refresh the UI when a sync completes
            AddSubscription("DataSynced", (dateTime) => { OnPropertyChanged("LastSyncDate"); });

            // Menu badges must be refreshed on sync
            AddSubscription("RefreshCaseMenu", async (nothing) => { await LoadData(true); });

            // Create a dictionary to hold references to all of the menu pages.
            Pages = new Dictionary<MenuType, NavigationPage>();
            // Pages is created before this point, so GetPage can use the cache as soon as
            // navigation is possible.
            NavMethod = NavigateMethod;

            // Several case view models can be alive at once. Each checks the request's appointment
            // ID and marks only matching requests as Handled. The selection change runs on the
            // main thread, and the outer task waits for it.
            MessagingCenter.Instance.Subscribe<CaseNavigationRequest>(this, "ChangeCaseView", async (page) =>
            {
                var tcs = new TaskCompletionSource<bool>();

                // Check to make sure that any navigation requests are directed at this view model's appointment before processing them.
                if (Appointment.ObbezoAppointmentID == page.AppointmentID)
                {
                    page.Handled = true;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // FirstOrDefault gives null when no menu item has the requested type,
                        // which clears the selection.
                        var item = ListItems.Where(p => p.MenuType == page.Page).FirstOrDefault();
                        SelectedItem = item;
                        tcs.TrySetResult(true);
                    });
                }
                else
                {
                    tcs.TrySetResult(false);
                }

                await tcs.Task;
            }, null);

            // Refresh the UI when the activity changes state
            AddSubscription("ActivityChanged", (nothing) => {
                // Observables with eventing must always run on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Ensure won't be shown if we've just started timeclocking on the appointment being viewed.
                    OnPropertyChanged("ShowCurrentActivity");

                    // Refresh the drilldown command and displayed activity details
                    OnPropertyChanged("CurrentActivity");
                    // The setter raises its notifications only when the reference differs, so the
                    // explicit raises above cover an activity object that changed state in place.
                    this.CurrentActivity = SMAppContext.Instance.CurrentUserActivity;
                });
            });

        }
        #endregion

        #region Commands
        public ICommand ActivityDrilldownCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Reads CurrentActivity when the command runs, not when the command was
                    // created.
                    ActivityUICoordinator.ShowActivityDetails(this.CurrentActivity);
                });
            }
        }

        public ICommand ChangeActivityCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Ends whichever activity is current when the command executes, passing true
                    // to the coordinator.
                    ActivityUICoordinator.EndActivity(this.CurrentActivity, true);
                });
            }
        }
        #endregion

        #region Async Methods
        /// <summary>
        /// Returns the cached navigation page for the menu type, building it first if it is
        /// missing. GoToWorkApp, TravelFrom and Home replace the app's main page instead of caching
        /// anything, so they return null, as do menu types with no case below.
        /// </summary>
        public async Task<Page> GetPage(MenuType id)
        {
            Page ret;

            if (!Pages.ContainsKey(id))
            {
                bool clockTimeInNewView;
                // If the setting is missing or unparseable, TryParse leaves the flag false and the
                // older time pages are used.
                bool.TryParse(SMAppContext.Instance.GetSettingValue(AppSettings.ClockTimeInNewTimeView), out clockTimeInNewView);

                // Needed only by the older TrackTime and BookTime pages, which open on the user's
                // active booking. It is read for every uncached menu type, so a user login must be
                // present.
                long userID = SMAppContext.Instance.CurrentUserLogin.UserID;

                switch (id)
                {

                    case MenuType.AdHocBasicEntry:
                        Pages.Add(id, new Controls.SMNavigationPage(new Views.AdHocBasicEntry(Appointment)));
                        break;

                    case MenuType.Overview:
                        Pages.Add(id, new Controls.SMNavigationPage(new Views.CaseOverviewPage(Appointment)));
                        break;

                    case MenuType.Attachments:
                        Pages.Add(id, new Controls.SMNavigationPage(new Views.CaseAttachmentsPage(Appointment)));
                        break;

                    case MenuType.AppQuestions:
                        Pages.Add(id, new Controls.SMNavigationPage(new Views.CaseAppointmentQuestions(Appointment)));
                        break;

                    case MenuType.TrackingNotes:
                        Pages.Add(id, new Controls.SMNavigationPage(new Views.TrackingNotesListPage(Appointment)));
                        break;

                    case MenuType.Arrival:

                        bool showSignaturePad;
                        // If the setting cannot be parsed, the signature pad is shown by default.
                        if (!bool.TryParse(SMAppContext.Instance.GetSettingValue(AppSettings.RequireArrivalSignature), out showSignaturePad))
                        {
                            showSignaturePad = true;
                        }

                        if (showSignaturePad)
                        {
                            Pages.Add(id, new Controls.SMNavigationPage(new Views.CaseArrivalPage(Appointment)));
                        }
                        else
                        {
                            Pages.Add(id, new Controls.SMNavigationPage(new Views.CaseArrivalPageNoSignature(Appointment)));
                        }
                        break;

                    case MenuType.Equipment:
                        Pages.Add(id, new Controls.SMNavigationPage(new Views.CaseEquipmentPage(Appointment, null)));
                        break;

                    case MenuType.Parts:
                        Pages.Add(id, new Controls.SMNavigationPage(new Views.CasePartsPage(Appointment)));
                        break;

                    case MenuType.WorkLog:
                        Pages.Add(id, new Controls.SMNavigationPage(new Views.WorkLogPage(Appointment)));
                        break;

                    case MenuType.Departure:
                        Pages.Add(id, new Controls.SMNavigationPage(new Views.CaseDeparturePage(Appointment)));
                        break;

                    // TrackTime and BookTime can both map to a TimeBookingListPage, but each gets
                    // its own instance cached under its own key.
                    case MenuType.TrackTime:
                        if (clockTimeInNewView)
                        {
                            Pages.Add(id, new Controls.SMNavigationPage(new Views.TimeBookingListPage(Appointment)));
                        }
                        else
                        {
                            Pages.Add(id, new Controls.SMNavigationPage(new Views.TrackTimePage(Appointment, Appointment.GetActiveTimeBooking(userID))));
                        }
                        break;

                    case MenuType.BookTime:
                        if (clockTimeInNewView)
                        {
                            Pages.Add(id, new Controls.SMNavigationPage(new Views.TimeBookingListPage(Appointment)));
                        }
                        else
                        {
                            Pages.Add(id, new Controls.SMNavigationPage(new Views.BookTimePage(Appointment, Appointment.GetActiveTimeBooking(userID))));
                        }
                        break;
                    
                    case MenuType.GoToWorkApp:
                        // The parent ID comes from the travel appointment that this menu was built
                        // for.
                        long appID= (Appointment as TravelAppointment).ParentAppointmentID;
                        var parentApp = LocalRepo.SingleOrDefault<WorkAppointment>(c => c.ObbezoAppointmentID == appID, false);

                        if (parentApp == null)
                        {
                            RequestAlert("Error", "Work Appointment not found.", "OK", DevicesFeatures.SMSoundPlayer.Sounds.Error);
                        }
                        else
                        {
                            // The Case child may not be loaded with the appointment. Children are
                            // populated once and then checked again below.
                            if (parentApp.Case == null)
                            {
                                LocalRepo.PopulateChildren(parentApp);
                            }

                            if (parentApp.Case == null)
                            {
                                RequestAlert("Error", "Case not found.", "OK", DevicesFeatures.SMSoundPlayer.Sounds.Error);
                            }
                            else
                            {
                                // The menu is replaced by a new case master page for the parent
                                // work appointment, and nothing is cached here.
                                App.SetMainPage(await Views.CaseMasterPage.Create(parentApp));
                            }
                        }
                        break;

                    case MenuType.Contact:
                        Pages.Add(id, new Controls.SMNavigationPage(new Views.CaseContactPage(Appointment)));
                        break;

                    // The return trip is the inbound travel appointment whose parent is this
                    // appointment.
                    case MenuType.TravelFrom:
                        // Locate the return Travel Appointment & load POCOs
                        TravelAppointment retTravel = LocalRepo.SingleOrDefault<TravelAppointment>(c => c.ParentAppointmentID == Appointment.ObbezoAppointmentID
                            && c.AppointmentType == AppointmentType.Travel
                            && c.IsOutbound == false
                            , false);

                        if (retTravel == null)
                        {
                            RequestAlert("Error", "Return Travel Appointment not found.", "OK", DevicesFeatures.SMSoundPlayer.Sounds.Error);
                        }
                        else
                        {
                            if (retTravel.Case == null)
                            {
                                LocalRepo.PopulateChildren(retTravel);
                            }

                            if (retTravel.Case == null)
                            {
                                // Unlike GoToWorkApp, a missing case here throws, and the
                                // exception leaves GetPage to the caller instead of showing an
                                // alert.
                                throw new Exception("Case not found");
                            }

                            App.SetMainPage(await Views.CaseMasterPage.Create(retTravel));
                        }
                        break;

                    case MenuType.Home:
                        // Returns to the app's main menu page, and no case page is cached.
                        App.SetMainPage(new Views.AppMasterPage());
                        break;
                }
            }

            // Grab the page if it exists
            if (Pages.ContainsKey(id))
            {
                // Reached for both newly built and previously cached pages.
                ret = Pages[id];

                // Update time booking color on first launch
                if (ret is Controls.SMNavigationPage)
                {
                    // This refresh runs on every retrieval of these pages, not only the first, so
                    // the time booking colour reflects the latest bookings.
                    if (((Controls.SMNavigationPage)ret).CurrentPage is Views.CaseOverviewPage)
                    {
                        ((Views.CaseOverviewPage)((Controls.SMNavigationPage)ret).CurrentPage).ViewModel.UpdateTimeBookingColor();
                    }

                    if (((Controls.SMNavigationPage)ret).CurrentPage is Views.CaseContactPage)
                    {
                        ((Views.CaseContactPage)((Controls.SMNavigationPage)ret).CurrentPage).ViewModel.UpdateTimeBookingColor();
                    }
                }

                return ret;
            }

            // Else return nothing
            return null;
        }
        #endregion

        public override void Dispose()
        {
            // Removes the MessagingCenter subscription registered in the constructor, so this view
            // model stops receiving ChangeCaseView requests once disposed.
            MessagingCenter.Instance.Unsubscribe<CaseNavigationRequest>(this, "ChangeCaseView");
            base.Dispose();
        }
    }
}
