/*
 * Drives the PIN sign-in screen. It checks that the saved web API server answers, refreshes
 * license flags in preferences, shows a clock in landscape and collects a PIN from a keypad, a QR
 * scan or an NFC tag. SetupPage runs first: with no saved company it opens settings; otherwise it
 * clears the PIN, checks the connection and validates licenses. Entering the fourth keypad digit
 * starts StartUserLoginCheck. That method logs in through the login coordinator and then opens the
 * attendance page or the shop floor home, chosen from license and disable preferences. The fire
 * list popup loads separately, when ShowFirelist is called.
 */
using Obbezo.Xam.SFDC.Models.Coordinators;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.TimeAttendance;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Autofac;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Dependency;
using Acr.UserDialogs;
using Obbezo.Xam.SFDC.Classses;
using Xamarin.Essentials;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels.Infrastructure
{
    public class PINPageVM : XamNavigationViewModel, IScanHandler, INfcHandler
    {
        private string apiURL;
        private string logoURL;
        private string pin = "";
        /// <summary>
        /// One flag per PIN position, set as digits arrive so a bound view can show how many have
        /// been entered. Its length matches the four-digit limit in PINPadButtonPressed.
        /// </summary>
        private bool[] pinDigits = new bool[4];
        private bool fireListPopup, showEmptyListText, isVisible, showClock;
        private string versionNo;
        /// <summary>
        /// Filled by ShowFirelist, which only replaces it when the service returns a non-null list.
        /// </summary>
        private List<ObbezoClockIn> fireList = new List<ObbezoClockIn>();
        private bool showUnableToConnect;
        /// <summary>
        /// Set from the app context's current login in CheckConnection and copied into userLogin
        /// before each login attempt.
        /// </summary>
        public string webAPIURL
        {
            get
            {
                return apiURL;
            }
            set
            {
                if (string.Equals(apiURL, value, StringComparison.Ordinal)) { return; }
                apiURL = value;
                OnPropertyChanged(nameof(webAPIURL));
            }
        }

        public string LogoURL
        {
            get
            {
                return logoURL;
            }
            set
            {
                if (string.Equals(logoURL, value, StringComparison.Ordinal)) { return; }
                logoURL = value;
                OnPropertyChanged(nameof(LogoURL));
            }
        }

        public string PIN
        {
            get
            {
                return pin;
            }
            set
            {
                if (string.Equals(pin, value, StringComparison.Ordinal)) { return; }
                pin = value;
                // Also raises a change under the PINPadButtonPressed command's name, which makes
                // bindings read that property again.
                OnPropertyChanged("PINPadButtonPressed");
                OnPropertyChanged(nameof(PIN));
            }
        }

        public bool[] PINDigits
        {
            get
            {
                return pinDigits;
            }
            set
            {
                // Compares by reference, so changing elements of the same array raises nothing.
                // ClearPIN and PINPadButtonPressed therefore raise the PINDigits notification
                // themselves after editing the flags.
                if (Equals(PINDigits, value)) { return; }
                pinDigits = value;
                OnPropertyChanged("ClearPIN");
                OnPropertyChanged("PINPadButtonPressed");
                OnPropertyChanged(nameof(PINDigits));
            }
        }

        public bool FireListPopup
        {
            get
            {
                return fireListPopup;
            }
            set
            {
                if (fireListPopup == value) { return; }
                fireListPopup = value;
                OnPropertyChanged(nameof(FireListPopup));
            }
        }

        public List<ObbezoClockIn> FireList
        {
            get
            {
                return fireList;
            }
            set
            {
                if (Equals(FireList, value)) { return; }
                fireList = value;
                OnPropertyChanged(nameof(FireList));
            }
        }

        public bool ShowEmptyListText
        {
            get
            {
                return showEmptyListText;
            }
            set
            {
                if (showEmptyListText == value) { return; }
                showEmptyListText = value;
                OnPropertyChanged(nameof(ShowEmptyListText));
            }
        }

        public string VersionNo
        {
            get
            {
                return versionNo;
            }
            set
            {
                if (string.Equals(versionNo, value, StringComparison.Ordinal)) { return; }
                versionNo = value;
                OnPropertyChanged(nameof(VersionNo));
            }
        }

        public bool ShowUnableToConnect
        {
            get
            {
                return showUnableToConnect;
            }
            set
            {
                if (showUnableToConnect == value) { return; }
                showUnableToConnect = value;
                OnPropertyChanged(nameof(ShowUnableToConnect));
            }
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible == value) { return; }
                isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// 24-hour hour and minute text, for example 14:05, refreshed by UpdateClock.
        /// </summary>
        public string CurrentTime
        {
            get
            {
                return currentTime;
            }
            set
            {
                if (string.Equals(currentTime, value, StringComparison.Ordinal)) { return; }
                currentTime = value;
                OnPropertyChanged(nameof(CurrentTime));
            }
        }

        /// <summary>
        /// Starts as the negation of the stored LockSettings preference, so it is true when that
        /// preference is false or unset.
        /// </summary>
        public bool LockSettings
        {
            get
            {
                return lockSettings;
            }
            set
            {
                if (lockSettings == value) { return; }
                lockSettings = value;
                OnPropertyChanged(nameof(LockSettings));
            }
        }

        public bool ShowClock
        {
            get
            {
                return showClock;
            }
            set
            {
                if (showClock == value) { return; }
                showClock = value;
                OnPropertyChanged(nameof(ShowClock));
            }
        }

        /// <summary>
        /// Reused across attempts. StartUserLoginCheck writes the PIN and URL into it before
        /// building the coordinator, and its ID, Username and license expiry dates are read after
        /// login and in ValidateLicenses.
        /// </summary>
        public UserLogin userLogin = new UserLogin();
        /// <summary>
        /// Gives the clock text a value before UpdateClock first runs.
        /// </summary>
        private string currentTime = DateTime.Now.ToString("HH:mm");
        private bool lockSettings = !Preferences.Get("LockSettings", false);

        public PINPageVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
            Title = "PINPage";
            try
            {
                // After an attendance update the PIN is cleared, so the next person starts from an
                // empty keypad.
                AddSubscription("AttendanceUpdated", new Action<object>((service) =>
                {
                    ClearPIN.Execute(null);
                }));
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// Keeps IsBusy true while the connection check and license validation run. Any exception
        /// from these steps ends in a single connection alert.
        /// </summary>
        public async Task SetupPage()
        {
            try
            {
                IsBusy = true;
                // A CompanyID of 0, which is also the default when none is saved, means no company
                // has been chosen, so settings open instead of the keypad.
                if (Preferences.Get("CompanyID", 0) == 0)
                {
                    App.PushSettings();
                }
                else
                {
                    ClearPIN.Execute(null);
                    // License validation and the logo only follow a reachable server; the clock is
                    // set up whether or not the check passed.
                    bool connected = await CheckConnection();
                    if (connected)
                    {
                        ValidateLicenses();
                        LogoURL = Preferences.Get("LogoURL", "");
                    }
                    // The clock only shows in landscape. UpdateClock is started without an await,
                    // so SetupPage finishes while the clock keeps refreshing.
                    if(DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
                    {
                        ShowClock = true;
                        UpdateClock();
                    }
                }
                IsBusy = false;
            }
            catch
            {
                RequestAlert("Connection Error", $"Unable to check connection to server. Check web API URL and try again.", "OK");
            }
        }

        /// <summary>
        /// Refreshes the time every five seconds by awaiting a delay and calling itself again, and
        /// stops at the first check where IsVisible is false. IsVisible must already be true when
        /// SetupPage starts it, or the clock never updates.
        /// </summary>
        private async Task UpdateClock()
        {
            if (IsVisible)
            {
                CurrentTime = DateTime.Now.ToString("HH:mm");
                await Task.Delay(5000);
                await UpdateClock();
            }
        }

        /// <summary>
        /// Returns true only for an Unauthorized reply from the current web API login URL. The
        /// query runs inside LoadAction so the loading text is shown meanwhile.
        /// </summary>
        private async Task<bool> CheckConnection()
        {
            try
            {
                webAPIURL = AppContext.Instance.CurrentWebAPILogin;
                var webQueryResult = new Dictionary<string, System.Net.HttpStatusCode>();
                IsBusy = true;

                await LoadAction(async () =>
                {
                    webQueryResult = await DataService.QueryWebAPI(webAPIURL);
                },
                    "Checking Connection...");

                // A 401 means the server is up and expects credentials, so it counts as connected.
                // Any other status shows an error and returns false.
                if (webQueryResult.Values.First() == System.Net.HttpStatusCode.Unauthorized)
                {
                    return true;
                }

                // Only the first key and first status of the result appear in the message.
                RequestAlert("Connection Error", $"Unable to contact web API server. Check web API URL and try again.\n\nError: {webQueryResult.Keys.First()} - {webQueryResult.Values.First().ToString()}", "OK");
                return false;
            }
            catch (Exception)
            {
                RequestAlert("Connection Error", $"Unable to connect to server. Check connection and try again.", "OK");
                // Unlike a bad status, an exception also sets ShowUnableToConnect.
                ShowUnableToConnect = true;
                return false;
            }
        }

        public ICommand ClearPIN
        {
            get
            {
                // Empties the PIN, resets every digit flag in place, then raises the PINDigits
                // notification, since the array reference stays the same.
                return new Command(() =>
                {
                    PIN = string.Empty;
                    for (int i = 0; i < PINDigits.Length; i++)
                    {
                        PINDigits[i] = false;
                    }
                    OnPropertyChanged(nameof(PINDigits));
                });
            }
        }

        public ICommand PINPadButtonPressed
        {
            get
            {
                return new Command((key) =>
                {
                    // Presses after the fourth digit are ignored. Example: with PIN "12", pressing
                    // 7 gives "127" and sets PINDigits[2]; the next press gives a four-digit PIN
                    // and starts the login.
                    if (PIN.Length < 4)
                    {
                        int pinDigit = PINPadButtonToDigit(key);
                        PIN = PIN + pinDigit;
                        PINDigits[PIN.Length - 1] = true;
                        OnPropertyChanged(nameof(PINDigits));
                        if (PIN.Length == 4)
                        {
                            StartUserLogin.Execute(null);
                        }
                    }
                });
            }
        }

        private int PINPadButtonToDigit(object key)
        {
            // The button's command parameter is turned into text and parsed as an integer, so each
            // key must pass a single digit.
            return Convert.ToInt32(key.ToString());
        }

        public ICommand StartUserLogin
        {
            get
            {
                return new Command(() =>
                {
                    // StartUserLoginCheck is started without an await; its own catch reports
                    // failures.
                    StartUserLoginCheck();
                });
            }
        }

        public ICommand OpenSettings
        {
            get
            {
                return new Command(() =>
                {
                    App.PushSettings();
                });
            }
        }

        public ICommand CloseFireList
        {
            get
            {
                return new Command(() =>
                {
                    FireListPopup = false;
                });
            }
        }

        /// <summary>
        /// Copies the PIN and URL into userLogin and requires a saved company. It then asks a
        /// coordinator built from userLogin to log in for that company inside LoadAction. After a
        /// successful login, exactly one of three outcomes follows: the attendance page opens, the
        /// shop floor home opens, or a license alert clears the PIN. A false result only clears the
        /// busy flag and keeps the PIN.
        /// </summary>
        public async Task StartUserLoginCheck()
        {
            try
            {
                IsBusy = true;
                if (PIN != null)
                {
                    userLogin.pin = PIN;
                    userLogin.WebAPIURL = webAPIURL;
                }
                else
                {
                    var toastConfig = new ToastConfig(@"User PIN Invalid, Please enter valid user PIN");
                    toastConfig.BackgroundColor = (System.Drawing.Color)(Color)Application.Current.Resources["ObbezoRed"];
                    toastConfig.Duration = TimeSpan.FromSeconds(5);
                    Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
                    IsBusy = false;
                    return;
                }
                // A company ID of 0 is the unset default, so login is refused with a toast until a
                // company is chosen in settings.
                int companyID = Preferences.Get("CompanyID", 0);
                if (companyID == 0)
                {
                    var toastConfig = new ToastConfig(@"Select a company in settings before trying to login");
                    toastConfig.BackgroundColor = (System.Drawing.Color)(Color)Application.Current.Resources["ObbezoRed"];
                    toastConfig.Duration = TimeSpan.FromSeconds(5);
                    Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
                    IsBusy = false;
                    return;
                }
                bool loginResult = false;

                await LoadAction(async () =>
                {
                    loginResult = await AppContainer.Container.Resolve<LoginCoordinator.Factory>()(userLogin).LoginUser(companyID);
                },
                    "Checking Login...");

                if (loginResult)
                {
                    bool taUser = false;
                    bool sficUser = false;
                    // Attendance wins: when both checks pass, the attendance page opens and shop
                    // floor is never reached.
                    if (Preferences.Get("TALicenseStringEnabled", false) && !Preferences.Get("DisableTA", false) && !Preferences.Get("DisableTAMode", false))
                    {
                        taUser = true;
                    }
                    else if(Convert.ToInt32(Preferences.Get("LockSettingsUserID", "0")) == userLogin.ID)
                    {
                        taUser = true;
                    }
                    if (Preferences.Get("SFDCLicenseStringEnabled", false) && !Preferences.Get("DisableShopFloor", false) && !Preferences.Get("DisableSFMode", false))
                    {
                        sficUser = true;
                    }
                    if (taUser)
                    {
                        await App.PushModalAsync(new AttendancePage());
                    }
                    else if(sficUser)
                    {
                        // SFDCLicensed is a second preference that must also be true, so an
                        // enabled license string alone does not open the shop floor home.
                        if (!Preferences.Get("SFDCLicensed", false))
                        {
                            RequestAlert("License Issue", $"{userLogin.Username} is not a licensed Shop floor user", "OK");
                            ClearPIN.Execute(null);
                            IsBusy = false;
                            return;
                        }
                        App.PushHome();
                    }
                    else
                    {
                        RequestAlert("License Issue", $"{userLogin.Username} is not enabled for Shop floor and T&A is not available", "OK");
                        ClearPIN.Execute(null);
                        IsBusy = false;
                        return;
                    }
                    // Reached only after a page was opened, since every refusal branch returns
                    // first.
                    if (Preferences.Get("AutoLogout", false))
                    {
                        App.ResetAutoLogout();
                    }
                }
                else
                {
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                ClearPIN.Execute(null);
                IsBusy = false;
                // An error message containing "PIN not recognised" gets a short toast; any other
                // error shows its message in an alert. The PIN is cleared in both cases.
                if (ex.Message.Contains("PIN not recognised"))
                {
                    var toastConfig = new ToastConfig(@"User PIN Invalid, Please enter valid user PIN");
                    toastConfig.BackgroundColor = (System.Drawing.Color)(Color)Application.Current.Resources["ObbezoRed"];
                    toastConfig.Duration = TimeSpan.FromSeconds(4);
                    Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
                    return;
                }
                RequestAlert("Error Connecting To Server", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Matches the license detail texts saved in preferences by substring. NoKey or Error in
        /// both texts gives one combined alert, and each module gets its own Expiring alert. An
        /// Expired alert is skipped when that module's mode is disabled. It then stores whether
        /// each license string counts as enabled, which means Valid or Expiring, and builds
        /// VersionNo from them. Example: with both valid the text is "T&amp;A|SFDC Version "
        /// followed by the version number.
        /// </summary>
        private void ValidateLicenses()
        {
            string taStatus = Preferences.Get("TALicenseDetails", "");
            string sfdcStatus = Preferences.Get("SFDCLicenseDetails", "");
            if (taStatus.Contains("NoKey") || taStatus.Contains("Error"))
            {
                if (sfdcStatus.Contains("NoKey") || sfdcStatus.Contains("Error"))
                {
                    RequestAlert("Licensing Error", "It appears T&A and SFDC modules do not have a valid enable string. Please check with your Obbezo Administrator", "OK");
                }
            }
            if (taStatus.Contains("Expiring"))
            {
                RequestAlert("Licensing Expiring", $"Time & Attendance - {taStatus}", "OK");
            }
            if (sfdcStatus.Contains("Expiring"))
            {
                RequestAlert("Licensing Expiring", $"SFDC - {sfdcStatus}", "OK");
            }
            if (taStatus.Contains("Expired") && !Preferences.Get("DisableTAMode", false))
            {
                // The expiry dates come from userLogin as it stands when this runs.
                RequestAlert("License Has Expired", $"Time & Attendance license expired on {userLogin.TALicenseExpiry.ToString()}\n Please contact your Obbezo Administrator.", "OK");
            }
            if (sfdcStatus.Contains("Expired") && !Preferences.Get("DisableSFMode", false))
            {
                RequestAlert("License Has Expired", $"SFDC license expired on {userLogin.LicenseExpiry.ToString()}\n Please contact your Obbezo Administrator.", "OK");
            }
            string licenseDescription = "";
            if (taStatus.Contains("Valid") || taStatus.Contains("Expiring"))
            {
                Preferences.Set("TALicenseStringEnabled", true);
                licenseDescription = "T&A";
            }
            else
            {
                Preferences.Set("TALicenseStringEnabled", false);
            }
            if (sfdcStatus.Contains("Valid") || sfdcStatus.Contains("Expiring"))
            {
                Preferences.Set("SFDCLicenseStringEnabled", true);
                licenseDescription += string.IsNullOrEmpty(licenseDescription) ? "SFDC" : "|SFDC";
            }
            else
            {
                Preferences.Set("SFDCLicenseStringEnabled", false);
            }
            IVersionNo iVersion = DependencyService.Get<IVersionNo>();
            // With neither license enabled, the text begins with the space before "Version".
            licenseDescription = licenseDescription + " Version " + iVersion.Version;
            VersionNo = licenseDescription;
        }

        public Task HandleScan(Barcode barcode)
        {
            if (barcode.Type != BarcodeType.QRPin)
            {
                RequestAlert("Error", "Please scan a Login QR Code", "OK", WMSoundPlayer.Sounds.Error);
            }
            else
            {
                // The scanned value becomes the whole PIN, without the keypad's four-digit limit,
                // and login starts at once without an await.
                PIN = barcode.Value;
                StartUserLoginCheck();
            }
            return Task.Delay(0);
        }

        public Task HandleNfc(string[] nfcList)
        {
            // Index 0 of the NFC read is taken as the PIN; an empty entry shows a retry toast
            // instead.
            if (!string.IsNullOrEmpty(nfcList[0]))
            {
                PIN = nfcList[0];
                StartUserLoginCheck();
            }
            else
            {
                var toastConfig = new ToastConfig(@"Tag error during read, please try again");
                toastConfig.BackgroundColor = (System.Drawing.Color)(Color)Application.Current.Resources["ObbezoRed"];
                toastConfig.Duration = TimeSpan.FromSeconds(5);
                Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
            }
            return Task.Delay(0);
        }

        public async Task ShowFirelist()
        {
            try
            {
                await LoadAction(async () =>
                {
                    // Asked for the saved company at the current URL. A null result keeps the
                    // previous list but still shows the empty-list text. The popup opens whenever
                    // the call does not throw.
                    List<ObbezoClockIn> result = await DataService.GetFireList(webAPIURL, Preferences.Get("CompanyID", 0));
                    if (result != null)
                    {
                        FireList = result;
                    }
                    if (result == null || result.Count == 0)
                    {
                        ShowEmptyListText = true;
                    }
                    else
                    {
                        ShowEmptyListText = false;
                    }
                    FireListPopup = true;
                },
                    "Collecting Firelist...");
            }
            catch (Exception)
            {
                IsBusy = false;
                RequestAlert("Connection Error", $"Unable to collect firelist. Check connection and try again.", "OK");
            }
        }
    }
}
