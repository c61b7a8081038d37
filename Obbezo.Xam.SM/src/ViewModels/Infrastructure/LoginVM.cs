/*
 * Drives the login screen in stages: it gets a server address (from a stored setting, typed in or
 * scanned from a barcode), fetches that server's companies, then signs the user in. The
 * constructor picks the starting stage from local storage, and the Show* flags set by it, the
 * commands and CheckURL tell the view which sections to display. CheckURL fills Companies from the
 * server, trying a secure request before an unsecured one. The chosen company and typed
 * credentials then feed OnAttemptLogin, which normalises the URL, resolves the company, logs in,
 * may run a two-factor check and a cache update, and finally replaces the main page and starts
 * geolocation.
 */
using Autofac;
using FormsToolkit;
using Plugin.Geolocator;
using Obbezo.Xam.SM.DeviceFeatures;
using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.Helpers;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.UICoordinators;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels.Infrastructure
{
    /// <summary>
    /// Login view model
    /// </summary>
    public class LoginVM : NavigationVM
    {
        #region Enums

        /// <summary>
        /// Expectation Types
        /// </summary>
        private enum ExpectationTypes
        {
            /// <summary>The ends with</summary>
            EndsWith,
            /// <summary>The contains</summary>
            Contains
        }

        #endregion
        #region Properties

        /// <summary>
        /// The _model
        /// </summary>
        private UserLogin _model;
        /// <summary>
        /// Gets or sets the user login
        /// </summary>
        public UserLogin UserLogin
        {
            get { return _model; }
            set
            {
                // Skips the change notification when the same instance is assigned again, so
                // bindings are not refreshed for nothing.
                if (Equals(_model, value))
                    return;

                _model = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Static, so one value is shared by every LoginVM instance rather than held per screen.
        /// </summary>
        public static string PIN { get; set; } = "";

        /// <summary>
        /// The Password
        /// </summary>
        private string _password;
        /// <summary>
        /// Gets or sets the password
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                // Uses an ordinal comparison, so a value that differs only in case still counts as
                // a change and is stored.
                if (string.Equals(_password, value, StringComparison.Ordinal))
                    return;

                _password = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The _companies
        /// </summary>
        private ObservableCollection<Company> _companies = new ObservableCollection<Company>();

        /// <summary>
        /// Gets or sets the companies.
        /// </summary>
        /// <value>
        /// The companies.
        /// </value>
        public ObservableCollection<Company> Companies
        {
            get { return _companies; }
            set
            {
                if (Equals(_companies, value))
                    return;

                _companies = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The company
        /// </summary>
        private Company company = new Company();

        /// <summary>
        /// Gets or sets the selected company
        /// </summary>
        public Company SelectedCompany
        {
            get { return company; }
            set
            {
                if (Equals(company, value))
                    return;

                company = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The web application URL
        /// </summary>
        private string _webAPIURL = string.Empty;
        /// <summary>
        /// Gets or sets the Web API URL
        /// </summary>
        public string WebAPIURL
        {
            get => _webAPIURL;
            set
            {
                if (string.Equals(_webAPIURL, value, StringComparison.Ordinal))
                    return;

                // OnAttemptLogin writes here when it appends "/" or "api/", so the view shows the
                // normalised address after a login attempt.
                _webAPIURL = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The _company details
        /// </summary>
        private CompanyDetails _companyDetails = new CompanyDetails();

        /// <summary>
        /// Gets or sets the company details
        /// </summary>
        public CompanyDetails CompanyDetails
        {
            get { return _companyDetails; }
            set
            {
                if (Equals(_companyDetails, value))
                    return;

                _companyDetails = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The _loading companies
        /// </summary>
        private bool _loadingCompanies =  false;

        /// <summary>
        /// Gets or sets a value indicating whether [loading companies].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [loading companies]; otherwise, <c>false</c>.
        /// </value>
        public bool LoadingCompanies
        {
            get { return _loadingCompanies; }
            set
            {
                if (_loadingCompanies == value)
                    return;

                _loadingCompanies = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The _connected to server
        /// </summary>
        private bool _connectedToServer = false;

        /// <summary>
        /// Gets or sets a value indicating whether [connected to server].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [connected to server]; otherwise, <c>false</c>.
        /// </value>
        public bool ConnectedToServer
        {
            get { return _connectedToServer; }
            set
            {
                if (_connectedToServer == value)
                    return;

                _connectedToServer = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The _check URL
        /// </summary>
        private bool _checkURL = true;

        /// <summary>
        /// Gets or sets a value indicating whether [show URL button].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show URL button]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowURLButton
        {
            // Backed by _checkURL; CheckURL hides the button while a request runs and shows it
            // again only if the request fails.
            get { return _checkURL; }
            set
            {
                if (_checkURL == value)
                    return;

                _checkURL = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The _show companies
        /// </summary>
        private bool _showCompanies = false;

        /// <summary>
        /// Gets or sets a value indicating whether [show companies].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show companies]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowCompanies
        {
            get { return _showCompanies; }
            set
            {
                if (_showCompanies == value)
                    return;

                _showCompanies = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The _server details
        /// </summary>
        private bool _serverDetails = false;

        /// <summary>
        /// Gets or sets a value indicating whether [show server details].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show server details]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowServerDetails
        {
            get { return _serverDetails; }
            set
            {
                if (_serverDetails == value)
                    return;

                _serverDetails = value;
                // Also signals ToggleServerDetailsCommand so bindings read that property again;
                // because the command properties are expression-bodied, each read builds a new
                // Command object.
                OnPropertyChanged(nameof(ToggleServerDetailsCommand));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The _show login details
        /// </summary>
        private bool _showLoginDetails = false;

        /// <summary>
        /// Gets or sets a value indicating whether [show login details].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show login details]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowLoginDetails
        {
            get { return _showLoginDetails; }
            set
            {
                if (_showLoginDetails == value)
                    return;

                _showLoginDetails = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginVM"/> class
        /// </summary>
        public LoginVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler) : base(uow, repo, errorHandler)
        {
            Title = "Login";

            UserLogin = new UserLogin();

            // A stored address means the server stage was already done, so the screen opens on the
            // login fields; otherwise it opens on the server fields.
            Setting webAPIUrl = LocalRepo.SingleOrDefault<Setting>(c => c.Key == "LastWebAPIURL");

            if (webAPIUrl != null)
            {
                WebAPIURL = webAPIUrl.Value;
                // Copied into both the view model and the UserLogin so the URL is set even if the
                // user logs in without running CheckURL.
                UserLogin.WebAPIURL = webAPIUrl.Value;

                ShowServerDetails = false;
                ShowLoginDetails = true;
            }
            else
            {
                ShowServerDetails = true;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the attempt login command
        /// </summary>
        public ICommand AttemptLoginCommand => new Command(async () => await OnAttemptLogin());

        /// <summary>
        /// Gets the scan command
        /// </summary>
        public ICommand ScanCommand => new NoOverlapCommand(new Command(async () =>
        {
            // The scanned value replaces the URL and the company list is shown straight away,
            // without calling CheckURL, so Companies holds whatever was loaded before.
            WebAPIURL = await CameraScan.BarcodeRequested(_Navigation);
            ShowCompanies = true;
        }));

        /// <summary>
        /// Checks the URL command
        /// </summary>
        public ICommand CheckURLCommand => new Command(async () => await CheckURL());

        /// <summary>
        /// Toggles the server details command.
        /// </summary>
        public ICommand ToggleServerDetailsCommand => new Command(() => ToggleServerDetails());

        /// <summary>
        /// Gets the company selected command.
        /// </summary>
        public ICommand CompanySelectedCommand => new Command(() => ShowLoginDetails = true);

        #endregion

        #region Methods

        /// <summary>
        /// Checks the URL.
        /// </summary>
        /// <exception cref="Exception">Please enter a valid web URL</exception>
        private async Task CheckURL()
        {
            try
            {
                //Set UI
                ShowURLButton = false;
                LoadingCompanies = true;

                // Clearing SelectedCompany here makes OnAttemptLogin fall back to the stored
                // CompanyID, since it then skips the selected company.
                if (string.IsNullOrEmpty(WebAPIURL))
                {
                    ShowCompanies = false;
                    SelectedCompany = null;
                    throw new Exception("Please enter a valid web URL");
                }

                // Saved before any request is made, so the address is kept even when both company
                // lookups fail.
                Preferences.Set("WebAPIURL", WebAPIURL);

                //Check for secure API first
                CompanyDetails = await UoW.GetCompanies(WebAPIURL, true);

                if (CompanyDetails.Companies != null)
                {
                    Companies = new ObservableCollection<Company>(CompanyDetails.Companies);
                    ShowCompanies = true;
                }
                else
                {
                    //Check for unsecured server
                    CompanyDetails = await UoW.GetCompanies(WebAPIURL, false);

                    if (CompanyDetails.Companies != null)
                    {
                        Companies = new ObservableCollection<Company>(CompanyDetails.Companies);
                        ShowCompanies = true;
                    }
                    else
                    {
                        // Both attempts failed, so the server's own message from the last response
                        // becomes the error text shown by the catch block.
                        throw new Exception(CompanyDetails.Message);
                    }
                }

                LoadingCompanies = false;

                // Only reached after a non-null company list was loaded; LoadingCompanies is
                // cleared first so the spinner stops before the connected state is shown.
                ConnectedToServer = true;
            }
            catch (Exception ex)
            {
                LoadingCompanies = false;
                ShowURLButton = true;
                // The error is passed to the shared handler instead of being rethrown, so the
                // command never faults and the user can correct the URL and try again.
                ErrorHandler.HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Companies the selection changed.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void CompanySelectionChanged(object obj)
        {
            // Works like CompanySelectedCommand, for views that report a selection through a
            // handler instead of a command.
            ShowLoginDetails = true;
        }

        /// <summary>
        /// Attempts the login.
        /// </summary>
        /// <exception cref="Exception">Please complete all of the fields</exception>
        private async Task OnAttemptLogin()
        {
            // Declared outside the lambda below so the result assigned inside LoadAction can be
            // read after it completes.
            LoginResult loginResult = null;
            try
            {
                if (string.IsNullOrEmpty(WebAPIURL) || string.IsNullOrEmpty(UserLogin.Username) || string.IsNullOrEmpty(Password))
                    throw new Exception("Please complete all of the fields");

                // Normalises the address in two steps, for example "host/WebAPI" becomes
                // "host/WebAPI/" and then "host/WebAPI/api/", while "host/api" only gains the
                // trailing slash because it then already ends with "/api/".
                if (!WebAPIURL.EndsWith("/"))
                    WebAPIURL += "/";

                if (!WebAPIURL.EndsWith("/api/"))
                    WebAPIURL += "api/";

                if (SelectedCompany != null)
                {
                    UserLogin.CompanyID = SelectedCompany.Number;
                }

                // When no company number comes from the selection (null or a Number of 0), the
                // CompanyID stored by an earlier successful attempt is used, defaulting to 0 if
                // none exists.
                if (UserLogin.CompanyID == 0)
                {
                    UserLogin.CompanyID = Preferences.Get("CompanyID", 0);
                }

                // A zero or negative ID means neither the selection nor local storage supplied a
                // company, so login stops here.
                if (UserLogin.CompanyID <= 0)
                {
                    throw new Exception("Please select a company");
                }

                UserLogin.WebAPIURL = WebAPIURL;

                // Stored only after validation so the next attempt can fall back to this company
                // when nothing is selected.
                Preferences.Set("CompanyID", UserLogin.CompanyID);

                // The token is derived from the username and the plain password held in this view
                // model; the password field itself is not copied into UserLogin.
                UserLogin.AuthToken = LoginCoordinator.GetAuthToken(UserLogin.Username, Password);

                // LoadAction runs the login under a "Logging In" busy label; the coordinator is
                // resolved from the Autofac container at call time.
                await LoadAction(async () => loginResult = await AppContainer.Container.Resolve<LoginCoordinator>().Login(UserLogin), "Logging In");

                if (loginResult.Success)
                {
                    // For this one fixed server address the version check, two-factor check and
                    // cache update are all skipped and the app goes straight to the main page.
                    if (UserLogin.WebAPIURL != "https://demo-server.example:486/WebAPI/api/")
                    {
                        if (loginResult.APIVersion.HasValue)
                        {
                            // The server's API version is only passed to the update check on
                            // Android; other platforms skip it.
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                await AppUpdateUICoordinator.UpdateIfRequired(loginResult.APIVersion.Value, loginResult.UpdateURL);
                            }
                        }

                        if (loginResult.Enabled2FA)
                        {
                            // A stored key that matches the employee's AuthenticateGuid means this
                            // device already passed two-factor authentication, so no code is asked
                            // for.
                            string storedGuid = await SecureStorage.GetAsync("SecureAuthenticationKey");

                            if (loginResult.Employee.AuthenticateGuid != storedGuid)
                            {
                                // Prompts with a numeric keyboard and a maximum length of 6; a
                                // cancelled or blank prompt gives an empty result and is treated
                                // as a failure below.
                                var result = await App.Current.MainPage.DisplayPromptAsync("Two-Factor Authentication", "Please enter your 6 digit code", "OK", "Cancel", null, 6, Keyboard.Numeric, "");

                                if (!string.IsNullOrEmpty(result))
                                {
                                    // CheckPin returns either a key to store or the fixed failure
                                    // text compared against on the next line; only the key is
                                    // saved to secure storage.
                                    var guidResult = await AppContainer.Container.Resolve<LoginCoordinator>().CheckPin(result);

                                    if (guidResult != "Invalid/Expired code entered")
                                    {
                                        await SecureStorage.SetAsync("SecureAuthenticationKey", guidResult);
                                    }
                                    else
                                    {
                                        MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert
                                        {
                                            Message = "Invalid / Expired code entered",
                                            Title = "Error",
                                            Cancel = "OK"
                                        });

                                        // Each two-factor failure path clears the current user
                                        // login in the app context and returns, so the login page
                                        // stays in place.
                                        SMAppContext.Instance.CurrentUserLogin = null;
                                        return;
                                    }
                                }
                                else
                                {
                                    MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert
                                    {
                                        Message = "Please enter your 6 digit code",
                                        Title = "Error",
                                        Cancel = "OK"
                                    });

                                    SMAppContext.Instance.CurrentUserLogin = null;
                                    return;
                                }
                                
                            }

                            // Read again after the prompt so the value just stored is compared; a
                            // stored key that still differs from the employee's guid fails the
                            // check.
                            string currentGuid = await SecureStorage.GetAsync("SecureAuthenticationKey");

                            if (loginResult.Employee.AuthenticateGuid == currentGuid)
                            {
                                UpdateInfo updateResult = null;

                                // The cache update runs only after two-factor authentication
                                // succeeds, under its own busy label.
                                await LoadAction(async () => updateResult = await UoW.UpdateCache(), "Loading Application Data");

                                // When the server reports this app version as invalid, its API
                                // version and update URL go to the update coordinator; the null
                                // check covers an update that returned nothing.
                                if (updateResult != null && !updateResult.ValidAppVersion)
                                {
                                    await AppUpdateUICoordinator.UpdateIfRequired(updateResult.ServerAPIVersion.Value, updateResult.UpdateURL);
                                }
                            }
                            else
                            {
                                MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert
                                {
                                    Message = "Two-Factor Authentication failed",
                                    Title = "Error",
                                    Cancel = "OK"
                                });

                                SMAppContext.Instance.CurrentUserLogin = null;
                                return;
                            }
                        }
                        else
                        {
                            // Same cache update and version check as the two-factor branch, for
                            // accounts without two-factor authentication.
                            UpdateInfo updateResult = null;

                            await LoadAction(async () => updateResult = await UoW.UpdateCache(), "Loading Application Data");

                            if(updateResult != null && !updateResult.ValidAppVersion)
                            {
                                await AppUpdateUICoordinator.UpdateIfRequired(updateResult.ServerAPIVersion.Value, updateResult.UpdateURL);
                            }
                        }
                    }

                    // The main page is replaced before the geolocation service starts, so any
                    // failure starting it lands in the catch block after the user is already in
                    // the app.
                    App.SetMainPage(new AppMasterPage());

                    await DeviceFeatures.Geolocation.StartService();
                }
                else
                {
                    // A failed login shows the server's message, or an empty one if it sent none,
                    // with the error sound; the user login in the app context is left as it is.
                    RequestAlert("Login Failed", loginResult.Message ?? "", "Ok", SMSoundPlayer.Sounds.Error);
                }
                
            }
            catch (Exception ex)
            {
                // Any exception, including the validation errors thrown above, clears the current
                // user login before the shared handler shows the message.
                SMAppContext.Instance.CurrentUserLogin = null;
                ErrorHandler.HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Toggles the server details.
        /// </summary>
        private void ToggleServerDetails()
        {
            // Flipping the flag also re-raises ToggleServerDetailsCommand through the
            // ShowServerDetails setter.
            ShowServerDetails = !ShowServerDetails;
        }

        #endregion
    }
}
