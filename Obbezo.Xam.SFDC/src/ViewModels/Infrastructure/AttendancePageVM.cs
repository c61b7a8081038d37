/*
 * Drives the clock-in and clock-out screen. On construction it reads licence and mode flags from
 * preferences, then asks the data service for the user's attendance and picks the layout to show.
 * A clock-in left open from an earlier day is closed by an automatic clock-out using a
 * server-supplied reason, and the screen then switches to clock-in. A clock-in from today shows
 * the clock-out controls, and any other reply shows the clock-in controls. ClockInUser and
 * ClockOutUser share the attendanceDetails dictionary, the selected location or reason, and the
 * visibility flags the page binds to, and the instant login and logout preferences let either step
 * run without user input.
 */
using FormsToolkit;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.WorksOrders;
using Obbezo.Xam.SFDC.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Acr.UserDialogs;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Views.Menus;
using Obbezo.Xam.SFDC.Views.Dashboard;
using System.Linq;
using Obbezo.Xam.SFDC.Views;
using System.Drawing;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels.Infrastructure
{
    /// <summary>
    /// Every bindable property here raises change notification only when the new value differs from
    /// the stored one, so repeated assignments in the flows below do not refresh the page.
    /// </summary>
    public class AttendancePageVM : XamNavigationViewModel
    {
        /// <summary>
        /// Captured once in the constructor and supplies the ID, Web API URL and login object for
        /// most data-service calls here; the activity lookups read the current login from
        /// AppContext again instead.
        /// </summary>
        private UserLogin userLogin;

        private string loggedInUser;

        public string LoggedInUser
        {
            get { return loggedInUser; }
            set
            {
                if (loggedInUser == value) return;
                loggedInUser = value;
                OnPropertyChanged(nameof(LoggedInUser));
            }
        }

        private string loggedInText;
        public string LoggedInText
        {
            get { return loggedInText; }
            set
            {
                if (loggedInText == value) return;
                loggedInText = value;
                OnPropertyChanged(nameof(LoggedInText));
            }
        }

        private string loggedInLocation;
        public string LoggedInLocation
        {
            get => loggedInLocation;
            set
            {
                if (loggedInLocation == value) return;
                loggedInLocation = value;
                OnPropertyChanged(nameof(LoggedInLocation));
            }
        }

        /// <summary>
        /// BtnClockedIn and BtnClockedOut pick which action button is shown; both are cleared
        /// before an instant clock-in or clock-out, and the failure paths turn the relevant one
        /// back on.
        /// </summary>
        private bool btnClockedIn;
        public bool BtnClockedIn
        {
            get => btnClockedIn;
            set
            {
                if (btnClockedIn == value) return;
                btnClockedIn = value;
                OnPropertyChanged(nameof(BtnClockedIn));
            }
        }

        private bool btnClockedOut;
        public bool BtnClockedOut
        {
            get => btnClockedOut;
            set
            {
                if (btnClockedOut == value) return;
                btnClockedOut = value;
                OnPropertyChanged(nameof(BtnClockedOut));
            }
        }

        /// <summary>
        /// Set true only after a clock-in the server accepted, alongside OverlayStackVisible; the
        /// constructor starts it false.
        /// </summary>
        private bool clockedInLayout;
        public bool ClockedInLayout
        {
            get => clockedInLayout;
            set
            {
                if (clockedInLayout == value) return;
                clockedInLayout = value;
                OnPropertyChanged(nameof(ClockedInLayout));
            }
        }

        /// <summary>
        /// Counterpart of ClockedInLayout, set true only after a manual clock-out is accepted.
        /// </summary>
        private bool clockedOutLayout;
        public bool ClockedOutLayout
        {
            get => clockedOutLayout;
            set
            {
                if (clockedOutLayout == value) return;
                clockedOutLayout = value;
                OnPropertyChanged(nameof(ClockedOutLayout));
            }
        }

        /// <summary>
        /// Starts true and is cleared in the constructor when any shop-floor licence or mode
        /// preference rules it out; it decides whether active operations are checked and whether a
        /// successful clock-in lands on the dashboard or on the PIN page.
        /// </summary>
        private bool shopFloorEnabled = true;
        public bool ShopFloorEnabled
        {
            get { return shopFloorEnabled; }
            set
            {
                if (shopFloorEnabled == value)
                    return;

                shopFloorEnabled = value;
                OnPropertyChanged(nameof(ShopFloorEnabled));
            }
        }

        private bool enableHoliday;
        public bool EnableHoliday
        {
            get { return enableHoliday; }
            set
            {
                if (enableHoliday == value)
                    return;

                enableHoliday = value;
                OnPropertyChanged(nameof(EnableHoliday));
            }
        }

        /// <summary>
        /// Set true after an automatic clock-out and false after a manual one; while true,
        /// ClockInUser holds its success overlay for five seconds rather than one.
        /// </summary>
        private bool showAutoClockOutWarning;
        public bool ShowAutoClockOutWarning
        {
            get { return showAutoClockOutWarning; }
            set
            {
                if (showAutoClockOutWarning == value)
                    return;

                showAutoClockOutWarning = value;
                OnPropertyChanged(nameof(ShowAutoClockOutWarning));
            }
        }

        private string autoLoggedOutText = string.Empty;
        public string AutoLoggedOutText
        {
            get => autoLoggedOutText;
            set
            {
                if (autoLoggedOutText == value) return;
                autoLoggedOutText = value;
                OnPropertyChanged(nameof(AutoLoggedOutText));
            }
        }

        private int companyID;
        public int CompanyID
        {
            get => companyID;
            set
            {
                if (companyID == value)
                    return;

                companyID = value;
                OnPropertyChanged(nameof(CompanyID));
            }
        }

        private ObservableCollection<LeavingReason> leavingList;
        public ObservableCollection<LeavingReason> LeavingList
        {
            get { return leavingList; }
            set
            {
                if (Equals(LeavingList, value))
                    return;

                leavingList = value;
                OnPropertyChanged(nameof (LeavingList));
            }
        }

        private ObservableCollection<Location> locationList;
        public ObservableCollection<Location> LocationList
        {
            get { return locationList; }
            set
            {
                if (Equals(LocationList, value))
                    return;

                locationList = value;
                OnPropertyChanged(nameof (LocationList));
            }
        }

        private LeavingReason selectedReason;
        public LeavingReason SelectedReason
        {
            get { return selectedReason; }
            set
            {
                if (Equals(selectedReason, value))
                    return;

                selectedReason = value;
                OnPropertyChanged(nameof (SelectedReason));
            }
        }

        private Location selectedLocation;
        public Location SelectedLocation
        {
            get => selectedLocation;
            set
            {
                if (Equals(selectedLocation, value))
                    return;

                selectedLocation = value;
                OnPropertyChanged(nameof(SelectedLocation));
            }
        }

        /// <summary>
        /// Holds the reply from GetAttendance and is reused as the clock-out payload: ClockOutUser
        /// writes userID, reasonID and optional project keys into this same dictionary before
        /// sending it, so CheckAttendance must have loaded it before any clock-out.
        /// </summary>
        private Dictionary<string, string> details;
        public Dictionary<string, string> attendanceDetails
        {
            get { return details; }
            set
            {
                if (Equals(attendanceDetails, value))
                    return;

                details = value;
                OnPropertyChanged(nameof (attendanceDetails));
            }
        }

        private bool showActivityList;
        public bool ShowActivityList
        {
            get { return showActivityList; }
            set
            {
                if (showActivityList == value)
                    return;

                showActivityList = value;
                OnPropertyChanged(nameof (ShowActivityList));
            }
        }

        /// <summary>
        /// Filled by GetCurrentActivities; ShowActivityList is only ever set true in this class,
        /// and only when this list has entries.
        /// </summary>
        private List<ActiveOperation> activities;
        public List<ActiveOperation> ActivityList
        {
            get { return activities; }
            set
            {
                if (Equals(ActivityList, value))
                    return;

                activities = value;
                OnPropertyChanged(nameof (ActivityList));
            }
        }

        private bool mainStackVisible;
        public bool MainStackVisible
        {
            get => mainStackVisible;
            set
            {
                if (mainStackVisible == value)
                    return;

                mainStackVisible = value;
                OnPropertyChanged(nameof(MainStackVisible));
            }
        }

        private bool overlayStackVisible;
        public bool OverlayStackVisible
        {
            get { return overlayStackVisible; }
            set
            {
                if (overlayStackVisible == value)
                    return;

                overlayStackVisible = value;
                OnPropertyChanged(nameof(OverlayStackVisible));
            }
        }

        /// <summary>
        /// Holds the inverse of the stored LockSettings preference, so it starts true when that
        /// preference is false or absent; the constructor also sets it true for the user whose ID
        /// matches LockSettingsUserID.
        /// </summary>
        private bool lockSettings = !Preferences.Get("LockSettings", false);
        public bool LockSettings
        {
            get { return lockSettings; }
            set
            {
                if(lockSettings == value)
                    return;

                lockSettings = value;
                OnPropertyChanged(nameof(LockSettings));
            }
        }

        /// <summary>
        /// Cleared in the constructor when the TA licence string is off or either TA disable
        /// preference is set; ClockInUser refuses to send a clock-in while it is false.
        /// </summary>
        private bool taIsEnabled = true;
        public bool TAIsEnabled
        {
            get => taIsEnabled;
            set
            {
                if (taIsEnabled == value)
                    return;

                taIsEnabled = value;
                OnPropertyChanged(nameof(TAIsEnabled));
            }
        }

        /// <summary>
        /// Date half of the server's start time in dd/MM/yyyy form, compared as text with today's
        /// date to spot a clock-in left open from an earlier day.
        /// </summary>
        private string startDate = string.Empty;
        public string StartDate
        {
            get => startDate;
            set
            {
                if (startDate == value)
                    return;

                startDate = value;
                OnPropertyChanged(nameof(StartDate));
            }
        }

        private string startTime;
        public string StartTime
        {
            get { return startTime; }
            set
            {
                if (startTime == value)
                    return;

                startTime = value;
                OnPropertyChanged(nameof(StartTime));
            }
        }

        /// <summary>
        /// Shown after an automatic clock-out: the work-pattern end time when that option is on and
        /// the reply carries one, otherwise 23:59.
        /// </summary>
        private string endTimeValue = string.Empty;
        public string EndTime
        {
            get { return endTimeValue; }
            set
            {
                if (endTimeValue == value)
                    return;

                endTimeValue = value;
                OnPropertyChanged(nameof(EndTime));
            }
        }

        /// <summary>
        /// ShopFloorEnabled is settled before CheckAttendance starts because the attendance flow
        /// reads it. CheckAttendance is not awaited, so the constructor carries on once that call
        /// first yields, and the TA, holiday and settings flags are set only after that point.
        /// </summary>
        public AttendancePageVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
            ClockedInLayout = false;
            ClockedOutLayout = false;

            userLogin = AppContext.Instance.CurrentUserLogin;
            LoggedInUser = userLogin.Username ?? "";

            // Any one of the four conditions disables shop-floor mode; it stays enabled only when
            // both licence flags are on and both disable flags are off.
            if (!Preferences.Get("SFDCLicenseStringEnabled", false) || Preferences.Get("DisableShopFloor", false) || Preferences.Get("DisableSFMode", false) || !Preferences.Get("SFDCLicensed", false))
            {
                ShopFloorEnabled = false;
            }

            CheckAttendance();

            var licenseEnabled = Preferences.Get("TALicenseStringEnabled", false);
            var disabled = Preferences.Get("DisableTA", false);
            var disabledMode = Preferences.Get("DisableTAMode", false);

            if (!licenseEnabled || disabled || disabledMode)
            {
                TAIsEnabled = false;
            }

            EnableHoliday = Preferences.Get("EnableHoliday", false);

            // LockSettingsUserID is stored as text and parsed here; the default "0" parses to
            // zero, and a stored value that is not an integer makes int.Parse throw out of the
            // constructor. Example: with the LockSettings preference true and LockSettingsUserID
            // "12", user 12 gets LockSettings true and user 13 keeps false.
            if(!LockSettings && int.Parse(Preferences.Get("LockSettingsUserID", "0")) == userLogin.ID)
            {
                LockSettings = true;
            }
        }

        /// <summary>
        /// Loads the user's attendance state and routes by the reply: no company chosen, a clock-in
        /// from an earlier day, a clock-in from today, or anything else. The whole flow runs inside
        /// LoadAction with a progress message, and the outer catch turns a failure into one generic
        /// alert.
        /// </summary>
        public async Task CheckAttendance()
        {
            try
            {
                await LoadAction(async () =>
                {
                    // A missing CompanyID preference reads as zero and is treated as no company
                    // chosen; the reasons, auto-reason and locations lookups all pass this ID.
                    CompanyID = Preferences.Get("CompanyID", 0);

                    if (CompanyID == 0)
                    {
                        //Prompt Validate Company
                        UserDialogs.Instance.Toast(new ToastConfig("Company invalid, select a company in settings to continue")
                        {
                            BackgroundColor = (System.Drawing.Color)(Xamarin.Forms.Color)Application.Current.Resources["ObbezoRed"],
                            Duration = TimeSpan.FromSeconds(4)
                        });
                        // This path makes no server call and turns on neither button, so the user
                        // must pick a company in settings before the screen can proceed.
                        IsBusy = false;
                }
                else
                {
                    attendanceDetails = await DataService.GetAttendance(userLogin);
                        var result = string.Empty;
                        // Only a result of "OK" counts as an open clock-in; a missing result key
                        // leaves result null, which takes the clock-in path below.
                        attendanceDetails.TryGetValue("result", out result);

                        if (result == "OK")
                        {
                            string startTimeString;
                            attendanceDetails.TryGetValue("startTime", out startTimeString);

                            // ParseExact needs exactly this day/month/year 24-hour layout under
                            // the invariant culture; a missing startTime key or any other layout
                            // throws. A start time of 08:05:30 gives StartTime 08:05.
                            var localTime = DateTime.ParseExact(startTimeString, // as string
                                "dd/MM/yyyy HH:mm:ss", // custom format
                                CultureInfo.InvariantCulture);

                            StartTime = localTime.ToString("HH:mm");

                            string loc;
                            attendanceDetails.TryGetValue("lastLocation", out loc);

                            // Takes the text before the first space, the date half of the same
                            // string; it is compared as text with dateNow, so both sides use
                            // dd/MM/yyyy with the invariant culture.
                            StartDate = startTimeString.Substring(0, startTimeString.IndexOf(' '));

                            var nowTime = DateTime.Now;
                            var dateNow = nowTime.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

                            //Setup default leaving reason dictionary
                            var leaveReasons = await DataService.GetReasons(userLogin.WebAPIURL, CompanyID);
                            // Filled before either branch. The auto clock-out falls back to
                            // LeavingList.First() and the instant logout looks up the default
                            // reason in it.
                            // Filled before it is assigned, as the page's binding reads it on the
                            // main thread while this runs on the pool.
                            var reasonList = new ObservableCollection<LeavingReason>();
                            // Each reason key from the server is parsed with int.Parse, so a
                            // non-integer key throws and fails the whole check.
                            foreach (var pair in leaveReasons)
                            {
                                reasonList.Add(new LeavingReason { ReasonID = int.Parse(pair.Key), Reason = pair.Value });
                            }
                            LeavingList = reasonList;

                            // A start date that differs from today's means the clock-in was left
                            // open from an earlier day, so it is closed automatically before a new
                            // clock-in is offered.
                            if (StartDate != dateNow)
                            {
                                //Get the auto clock out leaving reason
                                var autoReasons = await DataService.GetAutoClockOutReason(userLogin.WebAPIURL, CompanyID);
                                // Only the first entry of the auto clock-out reply is used as the
                                // reason; an empty reply leaves the open clock-in untouched, turns
                                // on neither button and only raises an alert.
                                if (autoReasons.Count > 0)
                                {
                                    SelectedReason = new LeavingReason { ReasonID = int.Parse(autoReasons.First().Key), Reason = autoReasons.First().Value };

                                    // Passing true skips the manual-reason prompt and the
                                    // active-operations block, and keeps this page in place
                                    // instead of navigating to the PIN page.
                                    await ClockOutUser(true);

                                    var wpEndTime = string.Empty;
                                    // TryGetValue sets wpEndTime to null when the key is absent,
                                    // which, together with the EnableWorkPatternUse preference,
                                    // decides the end time shown; DateTime.Parse here uses the
                                    // current culture.
                                    attendanceDetails.TryGetValue("wpEndTime", out wpEndTime);

                                    if(wpEndTime != null && Preferences.Get("EnableWorkPatternUse", false))
                                    {
                                        DateTime endTime = DateTime.Parse(wpEndTime);
                                        EndTime = endTime.ToString("HH:mm");
                                    }
                                    else
                                    {
                                        EndTime = "23:59";
                                    }

                                    // SetupClockIn is async void and not awaited, so this lambda
                                    // finishes while the locations are still loading.
                                    SetupClockIn();
                                }
                                else
                                {
                                    RequestAlert("Error", "Auto clock -out leaving reason not found, please configure in Sage.", "OK");
                                }
                            }
                            else
                            {
                                // For a same-day clock-in the last clock-in text and location are
                                // shown; a missing lastLocation key leaves loc null, which
                                // concatenates as an empty string.
                                LoggedInText = "Last Clock In: " + startTimeString;
                                LoggedInLocation = "Location: " + loc;

                                var instantLogOut = Preferences.Get("Instantlogout", false);
                                if (instantLogOut)
                                {
                                    // Looks up the DefaultReason preference among the loaded
                                    // reasons; with no match SelectedReason becomes null, and
                                    // ClockOutUser, called with false, stops at its reason prompt
                                    // and shows the clock-out button again.
                                    SelectedReason = LeavingList.FirstOrDefault(x => x.ReasonID == Preferences.Get("DefaultReason", 0));
                                    BtnClockedIn = false;
                                    BtnClockedOut = false;
                                    await ClockOutUser(false);
                                }
                                else
                                {
                                    BtnClockedIn = false;
                                    BtnClockedOut = true;
                                    MainStackVisible = true;

                                    //Check for Active operations Requiring Completeion and redirect to this page if needed. 
                                    // Need to get a list of active operations to show
                                    if (ShopFloorEnabled)
                                    {
                                        try
                                        {
                                            int activeCount = 0;
                                            // The nested LoadAction shows its own message; only a
                                            // positive count triggers the separate activity fetch,
                                            // and a failure here only alerts, leaving the
                                            // clock-out controls already shown.
                                            await LoadAction(async () =>
                                            {
                                                int response = await DataService.GetActiveCount(AppContext.Instance.CurrentUserLogin.ID.ToString());
                                                activeCount = response;

                                            }, "Active Operations Check...");

                                            if (activeCount > 0)
                                            {
                                                await GetCurrentActivities();
                                            }
                                        }
                                        catch
                                        {
                                            RequestAlert("Error", "Unable to collect active operations", "OK");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any result other than "OK" is treated as not clocked in.
                            SetupClockIn();
                        }//Default - Clocked In Vis
                    }
                }, "Collecting Attendance...");
            }
            catch(Exception)
            {
                RequestAlert("Attendance Check Error", "Unable to collect attendance details. Check connection and try again.", "OK");
            }
        }

        /// <summary>
        /// Fetches the current user's active operations on a thread-pool task and shows the list
        /// when it has entries; a failure becomes an alert that includes the exception text.
        /// </summary>
        private async Task GetCurrentActivities()
        {
            await Task.Run(async () =>
            {
                try
                {
                    await LoadAction(async () =>
                    {
                        ActivityList = await DataService.GetUserActivity(AppContext.Instance.CurrentUserLogin.ID);
                        if (ActivityList != null && ActivityList.Count > 0)
                        {
                            ShowActivityList = true;
                        }

                    }, "Collecting Active Operations...");
                }
                catch (Exception ex)
                {
                    RequestAlert("Collecting Operations Error",
                        "Unable to collect operation details. Check connection and try again.\n\nError: " + ex, "OK");
                }

            });
        }

        /// <summary>
        /// Loads the location picker, then either clocks in at once or shows the clock-in button.
        /// It is async void, so callers cannot await it or catch its exceptions.
        /// </summary>
        public async void SetupClockIn()
        {
            try
            {
                //Setup default location dictionary
                var locations = await DataService.GetLocations(userLogin.WebAPIURL, CompanyID);
                // Filled before it is assigned, as the picker's binding reads it on the main thread.
                var locationItems = new ObservableCollection<Location>();
                foreach (var pair in locations)
                {
                    // Location keys are parsed as integers; a non-integer key throws and is
                    // handled by the catch below, the same way as a failed request.
                    locationItems.Add(new Location { LocationID = int.Parse(pair.Key), LocationName = pair.Value });
                }
                LocationList = locationItems;
            }
            catch (Exception)
            {
                RequestAlert("Location Error", "Unable to collect locations. Check connection and try again.", "OK");
                // Returning here leaves LocationList as it was, and this method turns on neither
                // button.
                return;
            }

            var instantlogin = Preferences.Get("Instantlogin", false);
            if (instantlogin)
            {
                // DefaultLocation is matched against the loaded IDs; with no match
                // SelectedLocation stays null, and ClockInUser then prompts for a location and
                // shows the clock-in button.
                SelectedLocation = LocationList.FirstOrDefault(x => x.LocationID == Preferences.Get("DefaultLocation", 0));
                BtnClockedIn = false;
                BtnClockedOut = false;
                await ClockInUser();
            }
            else
            {
                BtnClockedIn = true;
                BtnClockedOut = false;
                MainStackVisible = true;
            }
        }

        /// <summary>
        /// Each read of a command property builds a new Command instance, so the binding gets a
        /// fresh one whenever it reads the property.
        /// </summary>
        public Command ClockIn
        {
            get
            {
                return new Command(async () =>
                {
                    await ClockInUser();
                });
            }
        }

        public Command OpenSettings
        {
            get
            {
                return new Command(() =>
                {
                    App.PushSettings();
                });
            }
        }

        public Command ClockOut
        {
            get
            {
                return new Command(async () =>
                {
                    await ClockOutUser(false);
                });
            }
        }

        public Command DashboardPage
        {
            get
            {
                return new Command(async () =>
                {
                    App.PopMasterDetailToRoot(new MenuPageHome(), new DashboardPage());
                });
            }
        }

        public Command HolidayCommand
        {
            get
            {
                return new Command(async () =>
                {
                    App.PushHoliday();
                });
            }
        }

        /// <summary>
        /// Checks the location and TA state, sends the clock-in, then shows the success overlay and
        /// leaves the page; a rejected or failed call restores the clock-in button and main stack
        /// and raises an alert.
        /// </summary>
        public async Task ClockInUser()
        {
            if (SelectedLocation == null)
            {              
                //Prompt validate location
                UserDialogs.Instance.Toast(new ToastConfig("Location invalid, select a location to clock in")
                {
                    BackgroundColor = (System.Drawing.Color)(Xamarin.Forms.Color)Application.Current.Resources["ObbezoRed"],
                    Duration = TimeSpan.FromSeconds(4)
                });
                BtnClockedIn = true;
                MainStackVisible = true;
                return;
            }

            if (!TAIsEnabled)
            {
                //Prompt TA is off
                UserDialogs.Instance.Toast(new ToastConfig("TA is disabled, either the license has expired or TA is not enabled in settings")
                {
                    BackgroundColor = (System.Drawing.Color)(Xamarin.Forms.Color)Application.Current.Resources["ObbezoRed"],
                    Duration = TimeSpan.FromSeconds(4)
                });
                return;
            }

            try
            {
                // The main stack is hidden while the call runs, and both failure paths below show
                // it again.
                MainStackVisible = false;
                IsBusy = true;

                var clockInUser = false;
                // The boolean reply is stored. A false reply or an exception takes the error
                // path.
                await LoadAction(async () =>
                {
                    var response = await DataService.ClockInUser(userLogin, SelectedLocation.LocationID.ToString());
                    clockInUser = response;
                }, "Clocking In...");

                if (!clockInUser)
                {
                    IsBusy = false;
                    BtnClockedIn = true;
                    MainStackVisible = true;
                    RequestAlert("Clock In Error", "The clock in was not accepted. Please try again.", "OK");
                    return;
                }

                OverlayStackVisible = true;
                ClockedInLayout = true;

                // An automatic clock-out earlier on this instance sets the warning flag, and the
                // overlay then stays for five seconds instead of one before the page is left.
                if (ShowAutoClockOutWarning)
                {
                    await Task.Delay(5000);
                }
                else
                {
                    await Task.Delay(1000);
                }

                // Sent with a plain object as sender, so a MessagingCenter subscriber must
                // register with object as its sender type to receive it.
                MessagingCenter.Send(new object(), "AttendanceUpdated");

                // Navigation is marshalled to the main thread: with shop floor off the user goes
                // to the PIN page, otherwise the master-detail is reset to the home menu and the
                // dashboard.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!ShopFloorEnabled)
                    {
                        await App.PushPinPage();
                    }
                    else
                    {
                        App.PopMasterDetailToRoot(new MenuPageHome(), new DashboardPage());
                    }
                });
            }
            catch(Exception)
            {
                // Clears the busy flag set above and shows the main stack again after a
                // failure.
                IsBusy = false;
                BtnClockedIn = true;
                MainStackVisible = true;
                RequestAlert("Clock In Error", "Unable to clock in. Check connection and try again.", "OK");
            }
        }

        /// <summary>
        /// Builds the clock-out payload in attendanceDetails, blocks a manual clock-out while
        /// active operations exist, then sends it. With autoClockOut true it runs in place: no
        /// reason prompt, no active-operation block, no overlay or navigation, and it sets
        /// ShowAutoClockOutWarning afterwards.
        /// </summary>
        public async Task ClockOutUser(bool autoClockOut)
        {
            // This write needs attendanceDetails already loaded by CheckAttendance, and it runs
            // outside any try block in this method.
            attendanceDetails["userID"] = userLogin.ID.ToString();

            if (SelectedReason == null)
            {
                if (!autoClockOut)
                {
                    //Prompt Select reason
                    string prompt = "No leaving reason selected. A leaving reason is required to clock out";

                    UserDialogs.Instance.Toast(new ToastConfig(prompt)
                    {
                        BackgroundColor = (System.Drawing.Color)(Xamarin.Forms.Color)Application.Current.Resources["ObbezoRed"],
                        Duration = TimeSpan.FromSeconds(4)
                    });
                    BtnClockedOut = true;
                    MainStackVisible = true;
                    return;
                }
                else
                {
                    // With no selection, an automatic clock-out falls back to the first leaving
                    // reason, so LeavingList must be loaded and non-empty or First throws.
                    attendanceDetails["reasonID"] = LeavingList.First().ReasonID.ToString();
                }
            }
            else
            {
                attendanceDetails["reasonID"] = SelectedReason.ReasonID.ToString();
            }

            //Check for Active operations Requiring Completeion and redirect to this page.
            // Need to get a list of active operations to show
            
            var activityList = new List<ActiveOperation>();

            try
            {
                await LoadAction(async () =>
                {
                    // Activities are fetched only when shop-floor mode is on and the WOPInstalled
                    // or ProjectsInstalled preference is set; otherwise the list stays empty and
                    // the block below cannot fire.
                    if (ShopFloorEnabled)
                    {
                        var wopDB = Preferences.Get("WOPInstalled", false);
                        var projectsDB = Preferences.Get("ProjectsInstalled", false);

                        if (wopDB || projectsDB)
                        {
                            activityList = await DataService.GetUserActivity(AppContext.Instance.CurrentUserLogin.ID);
                        }
                    }

                }, "Collecting Active Operations...");
            }
            catch (Exception ex)
            {
                // A failure here abandons the clock-out, automatic ones included, and leaves the
                // buttons as they were.
                RequestAlert("Collecting Operations Error",
                    "Unable to collect operation details. Check connection and try again.\n\nError: " + ex, "OK");
                return;
            }

            // If Shopfloor mode is on then they will need to remove the open operation --> 
            if (activityList.Count >= 1 && !autoClockOut)
            {
                // A single active operation is enough to stop a manual clock-out; the user is sent
                // to the active-operations list instead, while automatic clock-outs skip this
                // check.
                RequestAlert("Active Operations", "You have active operations. Please complete them before clock out", "OK");

                App.PushMasterDetail(new MenuPageHome(), new ActiveOperationsList(), true); // True for single activities
                return;
            }

            var projectsDBInstalled = Preferences.Get("ProjectsInstalled", false);
            // With projects installed and CreateTSEntriesFromDefaultProjects on, the saved default
            // project fields are added to the payload; missing preferences send 0 or an empty
            // string.
            if (projectsDBInstalled)
            {
                var autoClaimDay = Preferences.Get("CreateTSEntriesFromDefaultProjects", false);
                if (autoClaimDay)
                {
                    attendanceDetails["projectID"] = Preferences.Get("SelectedProjectID", 0).ToString();
                    attendanceDetails["projectItemID"] = Preferences.Get("SelectedProjectItemID", 0).ToString();
                    attendanceDetails["code"] = Preferences.Get("SelectedProjectCode", "");
                    attendanceDetails["item"] = Preferences.Get("SelectedProjectItem", "");
                }
            }

            try
            {
                // On the manual path the controls are hidden and the clock-out is sent; once it is
                // accepted, the overlay is shown for one second before the PIN page.
                if (!autoClockOut)
                {
                    MainStackVisible = false;
                    IsBusy = true;

                    //User Dialogue for Connection ect
                    var clockOutUser = false;
                    await LoadAction(async () =>
                    {
                        var response = await DataService.ClockOutUser(userLogin, attendanceDetails);
                        clockOutUser = response;
                    }, "Clocking Out...");

                    if (!clockOutUser)
                    {
                        IsBusy = false;
                        BtnClockedOut = true;
                        MainStackVisible = true;
                        RequestAlert("Clock Out Error", "The clock out was not accepted. Please try again.", "OK");
                        return;
                    }

                    OverlayStackVisible = true;
                    ClockedOutLayout = true;

                    await Task.Delay(1000);

                    MessagingCenter.Send(new object(), "AttendanceUpdated");
                    // Cleared so that a later clock-in on this instance uses the one-second delay.
                    ShowAutoClockOutWarning = false;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await App.PushPinPage();
                    });
                }
                else
                {
                    //User Dialogue for Connection ect
                    var clockOutUser = false;
                    // The automatic path sets no overlay, busy state or navigation; the caller
                    // goes on to set EndTime and call SetupClockIn.
                    await LoadAction(async () =>
                    {
                        var response = await DataService.ClockOutUser(userLogin, attendanceDetails);
                        clockOutUser = response;
                    }, "Auto Clocking Out...");

                    // Set once the call completes without an exception; ClockInUser reads it to
                    // lengthen its overlay.
                    ShowAutoClockOutWarning = true;
                }
            }
            catch (Exception)
            {
                // Restores the clock-out controls only for a manual clock-out; after an automatic
                // one, CheckAttendance goes on to set up clock-in.
                IsBusy = false;
                if (!autoClockOut)
                {
                    BtnClockedOut = true;
                    MainStackVisible = true;
                }
                RequestAlert("Clock Out Error", "Unable to clock out. Check connection and try again.", "OK");
                
            }
        }

        /// <summary>
        /// Picker item built from one leaving-reason dictionary entry, with the key parsed as
        /// ReasonID and the value as Reason; the instant logout matches ReasonID against the
        /// DefaultReason preference.
        /// </summary>
        public class LeavingReason
        {
            public int ReasonID { get; set; }
            public string Reason { get; set; }
        }

        /// <summary>
        /// Picker item built from one location dictionary entry, with the key parsed as LocationID;
        /// the instant login matches LocationID against the DefaultLocation preference.
        /// </summary>
        public class Location
        {
            public int LocationID { get; set; }
            public string LocationName { get; set; }
        }
    }
}
