/*
 * Backs a settings screen that reads the Web API address, version number and current company from
 * the app context, then loads companies and, when a company is known, that company's locations and
 * leaving reasons from the data service. Saved choices are restored from Xamarin.Essentials
 * preferences by matching stored IDs against the loaded lists. When projects are installed and
 * timesheet entries from default projects are enabled, projects are also loaded. Project items
 * load only after a default project is chosen. SaveClose validates the choices and writes them
 * back to preferences, refreshes server settings, and checks version compatibility before moving
 * to the PIN page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Obbezo.Xam.SFDC.Core;
using Obbezo.Xam.SFDC.Dependency;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using Obbezo.Xam.SFDC.Models.Web;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Xamarin.Forms;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;
using Version = Obbezo.Xam.SFDC.Core.Version;

namespace Obbezo.Xam.SFDC.ViewModels.Infrastructure
{
    /// <summary>
    /// Each setter raises PropertyChanged only when the value differs. The list and collection
    /// properties use List and ObservableCollection, which compare by reference, so assigning a new
    /// instance always counts as a change, even with identical contents.
    /// </summary>
    public class SettingsVM : XamNavigationViewModel
    {
        private string _currentWebAPIURL;
        private string _versionNo;
        private List<Company> _companies;
        private Company _selectedCompany;
        private ObservableCollection<Location> _locations;
        private Location _defaultLocation;
        private bool _instantlogin;
        private ObservableCollection<LeavingReason> _reasons;
        private LeavingReason _defaultReason;
        private bool _instantlogout;
        /// <summary>
        /// Zero means no company is known yet; CollectSettings then skips loading locations and
        /// reasons.
        /// </summary>
        private int _currentCompanyID;
        private bool _disableTAMode;
        private bool _disableSFMode;
        /// <summary>
        /// This placeholder is shown only until CollectSettings replaces it with the stored
        /// WAPTALocation preference, or an empty string when none is stored.
        /// </summary>
        private string _wAPTALocation = "_";

        private List<JobCostingJob> _projects;
        private List<JobCostingHeader> _projectItems;
        private JobCostingJob _selectedDefaultProject;
        private JobCostingHeader _selectedDefaultProjectItem;
        private bool _projectsInstalled;
        private bool _projectsTabEnabled;

        #region Observables

        public string CurrentWebAPIURL
        {
            get { return _currentWebAPIURL; }
            set
            {
                // Ordinal comparison treats two nulls as equal, so clearing an already empty URL
                // raises no notification.
                if(string.Equals(_currentWebAPIURL, value, StringComparison.Ordinal)) return;

                _currentWebAPIURL = value;
                OnPropertyChanged();
            }
        }

        public string VersionNo
        {
            get { return _versionNo; }
            set
            {
                if (string.Equals(_versionNo, value, StringComparison.Ordinal)) return;

                _versionNo = value;
                OnPropertyChanged();
            }
        }
        
        public List<Company> Companies
        {
            get { return _companies; }
            set
            {
                if (Equals(Companies, value)) return;

                _companies = value;
                OnPropertyChanged();
            }
        }

        public Company SelectedCompany
        {
            get { return _selectedCompany; }
            set
            {
                if (Equals(_selectedCompany, value)) return;

                _selectedCompany = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Location> Locations
        {
            get { return _locations; }
            set
            {
                if (Equals(Locations, value)) return;

                _locations = value;
                OnPropertyChanged();
            }
        }

        public Location DefaultLocation
        {
            get { return _defaultLocation; }
            set
            {
                if (Equals(_defaultLocation, value)) return;

                _defaultLocation = value;
                OnPropertyChanged();
            }
        }

        public bool Instantlogin
        {
            get { return _instantlogin; }
            set
            {
                if (_instantlogin == value) return;

                _instantlogin = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<LeavingReason> Reasons
        {
            get { return _reasons; }
            set
            {
                if (Equals(Reasons, value)) return;

                _reasons = value;
                OnPropertyChanged();
            }
        }

        public LeavingReason DefaultReason
        {
            get { return _defaultReason; }
            set
            {
                if (Equals(_defaultReason, value)) return;

                _defaultReason = value;
                OnPropertyChanged();
            }
        }

        public bool Instantlogout
        {
            get { return _instantlogout; }
            set
            {
                if (_instantlogout == value) return;

                _instantlogout = value;
                OnPropertyChanged();
            }
        }

        public int CurrentCompanyID
        {
            get { return _currentCompanyID; }
            set
            {
                if (_currentCompanyID == value) return;

                _currentCompanyID = value;
                OnPropertyChanged();
            }
        }

        public bool DisableTAMode
        {
            get { return _disableTAMode; }
            set
            {
                if (_disableTAMode == value) return;

                _disableTAMode = value;
                OnPropertyChanged();
            }
        }

        public bool DisableSFMode
        {
            get { return _disableSFMode; }
            set
            {
                if (_disableSFMode == value) return;

                _disableSFMode = value;
                OnPropertyChanged();
            }
        }

        public string WAPTALocation
        {
            get { return _wAPTALocation; }
            set
            {
                if (string.Equals(_wAPTALocation, value, StringComparison.Ordinal)) return;

                _wAPTALocation = value;
                OnPropertyChanged();
            }
        }

        public List<JobCostingJob> Projects
        {
            get { return _projects; }
            set
            {
                if (Equals(Projects, value)) return;

                _projects = value;
                OnPropertyChanged();
            }
        }

        public List<JobCostingHeader> ProjectItems
        {
            get { return _projectItems; }
            set
            {
                if (Equals(ProjectItems, value)) return;

                _projectItems = value;
                OnPropertyChanged();
            }
        }

        public JobCostingJob SelectedDefaultProject
        {
            get { return _selectedDefaultProject; }
            set
            {
                if (Equals(_selectedDefaultProject, value)) return;

                _selectedDefaultProject = value;
                OnPropertyChanged();
            }
        }

        public JobCostingHeader SelectedDefaultProjectItem
        {
            get { return _selectedDefaultProjectItem; }
            set
            {
                if (Equals(_selectedDefaultProjectItem, value)) return;

                _selectedDefaultProjectItem = value;
                OnPropertyChanged();
            }
        }

        public bool ProjectsInstalled
        {
            get { return _projectsInstalled; }
            set
            {
                if (_projectsInstalled == value) return;

                _projectsInstalled = value;
                OnPropertyChanged();
            }
        }

        public bool ProjectsTabEnabled
        {
            get { return _projectsTabEnabled; }
            set
            {
                if (_projectsTabEnabled == value) return;

                _projectsTabEnabled = value;
                OnPropertyChanged();
            }
        }

        #endregion
        /// <summary>
        /// Built from the key/value pairs returned by the data service; the string key is parsed
        /// into LocationID.
        /// </summary>
        public class Location
        {
            public int LocationID { get; set; }
            public string LocationName { get; set; }
        }

        /// <summary>
        /// Filled the same way as Location, with the parsed key as ReasonID and the value as the
        /// display text.
        /// </summary>
        public class LeavingReason
        {
            public int ReasonID { get; set; }
            public string Reason { get; set; }
        }

        #region Constructor

        /// <summary>
        /// CollectSettings is async void and is not awaited, so the constructor returns before
        /// companies, locations and reasons arrive. CollectSettings sets CurrentWebAPIURL and
        /// CurrentCompanyID before its first await, so both are already populated when
        /// CollectProjects runs below.
        /// </summary>
        public SettingsVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler)
            : base(ds, repo, errorHandler)
        {
            CollectSettings();

            #region Projects

            // A missing preference reads as false, so the projects section stays off on a fresh
            // install.
            ProjectsInstalled = Xamarin.Essentials.Preferences.Get("ProjectsInstalled", false);

            var CreateTSEntriesFromDefaultProjects = Xamarin.Essentials.Preferences.Get("CreateTSEntriesFromDefaultProjects", false);

            //Check if it has been installed
            if (ProjectsInstalled == true && CreateTSEntriesFromDefaultProjects == true)
            {
                // This call is not awaited, so ProjectsTabEnabled becomes true before the project
                // list has loaded.
                CollectProjects();

                ProjectsTabEnabled = true;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// The order matters: the URL and company ID must be set before GetCompanies, GetLocations
        /// and GetReasons read them. The preference flags at the end are assigned only after both
        /// lists finish loading.
        /// </summary>
        public async void CollectSettings()
        {
            //Version Number
            IVersionNo version = DependencyService.Get<IVersionNo>();
            VersionNo = version.Version;

            //Web API URL
            CurrentWebAPIURL = AppContext.Instance.CurrentWebAPILogin;

            //Company ID
            CurrentCompanyID = int.Parse(AppContext.Instance.CurrentCompanyID);

            // A context value of "0", which ResetWebURL sets, falls back to the cached CompanyID
            // preference; if that is also missing, the ID stays 0.
            if (CurrentCompanyID == 0)
            {
                //Try get from cache
                CurrentCompanyID = Xamarin.Essentials.Preferences.Get("CompanyID", 0);
            }

            //Companies
            GetCompanies();

            //Get Locations & reasons
            if (CurrentCompanyID > 0)
            {
                // Locations and reasons load one after the other while GetCompanies, which is not
                // awaited, runs alongside them.
                await GetLocations();

                await GetReasons();
            }

            //Login Setup
            Instantlogin = Xamarin.Essentials.Preferences.Get("Instantlogin", false);
            // Missing keys read as false, so instant login and logout start disabled until
            // SaveClose stores them.
            Instantlogout = Xamarin.Essentials.Preferences.Get("Instantlogout", false);

            //Record Type Setup
            DisableTAMode = Xamarin.Essentials.Preferences.Get("DisableTAMode", false);
            DisableSFMode = Xamarin.Essentials.Preferences.Get("DisableSFMode", false);
            WAPTALocation = Xamarin.Essentials.Preferences.Get("WAPTALocation", string.Empty);
        }

        /// <summary>
        /// This method is async void, so callers cannot await it, and its alerts may appear while
        /// locations and reasons are still loading. IsBusy is cleared in finally on every path,
        /// including the early return for an empty list.
        /// </summary>
        private async void GetCompanies()
        {
            try
            {
                IsBusy = true;

                CompanyDetails authenticate = new CompanyDetails();
                // The service result replaces the placeholder CompanyDetails inside the loading
                // action, which shows the given message while it runs.
                await LoadAction(async () => { authenticate = await DataService.GetCompanies(CurrentWebAPIURL); }, "Collecting Companies...");

                if (authenticate.Authenticated)
                {
                    // An empty company list shows a warning and leaves Companies unchanged rather
                    // than binding an empty list.
                    if (authenticate.Companies.Count == 0)
                    {
                        RequestAlert("Warning", "It appears no companies are available to select. Check connection and restart the app", "OK");
                        return;
                    }

                    Companies = authenticate.Companies.ToList();

                    // For example, a CurrentCompanyID of 12 selects the company whose Number is
                    // 12. If no company matches, List.Find returns null and SelectedCompany stays
                    // null, which SaveClose rejects with "Please select a company".
                    if (CurrentCompanyID > 0)
                        SelectedCompany = Companies.Find(item => item.Number == CurrentCompanyID);
                }
                else
                {
                    RequestAlert("Web API Unauthorised", "Password incorrect, you are not authorised to use this web API", "OK");
                }
            }
            catch (Exception)
            {

                // Every exception, whether network, parse or service, is reported with this same
                // connection message.
                RequestAlert("Connection Error", "Unable to connect to server. Check connection and try again.", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Each call builds a fresh collection, so bound views get PropertyChanged for the new
        /// instance and then collection change events as items are added.
        /// </summary>
        public async Task GetLocations()
        {
            try
            {
                // The work runs on the main thread, so Locations and DefaultLocation are set and
                // raise PropertyChanged on the UI thread.
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    var dataService = await DataService.GetLocations(CurrentWebAPIURL, CurrentCompanyID);

                    Locations = new ObservableCollection<Location>();
                    foreach (var state in dataService)
                    {
                        Locations.Add(new Location() { LocationID = int.Parse(state.Key), LocationName = state.Value });
                    }

                    if (Locations != null)
                    {
                        // Reads the ID that SaveClose stores. A value of 0 means nothing was
                        // saved, so DefaultLocation is left untouched.
                        int defaultLocation = Xamarin.Essentials.Preferences.Get("DefaultLocation", 0);
                        // For example, a saved ID of 5 selects the location with LocationID 5. If
                        // no location matches, FirstOrDefault sets DefaultLocation to null.
                        if (defaultLocation > 0)
                            DefaultLocation = Locations.FirstOrDefault(x => x.LocationID == defaultLocation);
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        public async Task GetReasons()
        {
            try
            {
                // This follows the same pattern as GetLocations: it runs on the UI thread, and a
                // parse or network failure leaves Reasons partly filled without any alert.
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    var dataService = await DataService.GetReasons(CurrentWebAPIURL, CurrentCompanyID);

                    Reasons = new ObservableCollection<LeavingReason>();
                    foreach (var state in dataService)
                    {
                        Reasons.Add(new LeavingReason() { ReasonID = int.Parse(state.Key), Reason = state.Value });
                    }

                    if (Reasons != null)
                    {
                        // The key matches the one SaveClose writes from DefaultReason.ReasonID; 0
                        // means no default was saved.
                        int defaultReason = Xamarin.Essentials.Preferences.Get("DefaultReason", 0);
                        if (defaultReason > 0)
                            DefaultReason = Reasons.FirstOrDefault(x => x.ReasonID == defaultReason);
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Projects is reset to an empty list before the call, so the view shows no stale projects
        /// while loading. The service result then replaces it inside the loading action. On
        /// failure, the catch block clears IsBusy and shows an alert.
        /// </summary>
        public async Task CollectProjects()
        {
            IsBusy = true;

            Projects = new List<JobCostingJob>();
            var empShortName = AppContext.Instance.CurrentUserLogin;
            try
            {
                await LoadAction(async () => {
                    Projects = await DataService.GetProjects(CurrentWebAPIURL, CurrentCompanyID);
                }, "Collecting Projects...");

                if (Projects != null)
                {
                    // SelectedProjectID is written by SaveClose only when projects are installed
                    // and a default project was chosen.
                    var projectID = Xamarin.Essentials.Preferences.Get("SelectedProjectID", 0);

                    if (projectID > 0)
                        SelectedDefaultProject = Projects.FirstOrDefault(p => p.JobID == projectID);
                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
                RequestAlert("Projects Error", "Unable to collect project details. Check connection and try again.", "OK");

            }
        }

        /// <summary>
        /// This method does nothing unless a default project is selected, because the items are
        /// fetched for that project's JobID. It should therefore run after SelectedDefaultProject
        /// is set.
        /// </summary>
        public async Task CollectProjectItems()
        {
            if (SelectedDefaultProject == null)
                return;
            IsBusy = true;

            ProjectItems = new List<JobCostingHeader>();
            var empShortName = AppContext.Instance.CurrentUserLogin;
            try
            {
                await LoadAction(async () => {
                    ProjectItems = await DataService.GetProjectItems(SelectedDefaultProject.JobID, CurrentWebAPIURL, CurrentCompanyID);
                }, "Collecting Projects...");

                if (ProjectItems != null)
                {
                    // A stored item ID selects the matching header by ID; an ID that is not in the
                    // new project's items yields null.
                    var projectItemID = Xamarin.Essentials.Preferences.Get("SelectedProjectItemID", 0);

                    if (projectItemID > 0)
                        SelectedDefaultProjectItem = ProjectItems.FirstOrDefault(p => p.ID == projectItemID);
                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
                RequestAlert("Projects Error", "Unable to collect project details. Check connection and try again.", "OK");

            }
        }

        #region Commands

        /// <summary>
        /// Each read of this property creates a new Command. Nothing changes unless the user
        /// confirms the prompt.
        /// </summary>
        public ICommand ResetWebURL => new Command(async () =>
        {
            if (await RequestYesNo("Confirm Web API Reset", "Are you sure you want to reset the web API link?"))
            {
                // Clearing the URL and setting the company to "0" makes the next CollectSettings
                // fall back to preferences. Those preferences are wiped just below, so the company
                // ID ends up as 0.
                AppContext.Instance.CurrentWebAPILogin = "";
                AppContext.Instance.CurrentCompanyID = "0";

                // Clear removes every key in the default preferences store. The cached company,
                // instant login and logout flags, default location and reason, record type
                // settings and project selections are all lost, not only the URL.
                Xamarin.Essentials.Preferences.Clear();

                App.PushConnectToAPI();
            }
        });

        #endregion

        /// <summary>
        /// Validation runs in order: company, then instant login, then instant logout. Each failure
        /// shows an alert, clears IsBusy and returns. The company ID is saved before the login
        /// checks, so enabling instant login without a default location keeps the new company but
        /// leaves the login, logout, record type and project settings unsaved.
        /// </summary>
        async public void SaveClose()
        {
            try
            {
                IsBusy = true;
                var companyID = 0;

                //Company ID
                if (SelectedCompany == null)
                {
                    RequestAlert("Company Invalid", "Please select a company", "OK");
                    IsBusy = false;
                    return;
                }
                else
                {
                    // A company whose Number is 0 or negative leaves companyID at 0, which
                    // produces the "Company ID Invalid" alert below.
                    if (SelectedCompany.Number > 0)
                    companyID = SelectedCompany.Number;
                }

                if (companyID > 0)
                {
                    //Update and save
                    await AppContext.Instance.SetCurrentCompanyID(companyID.ToString());

                    // Storing the ID in preferences as well lets CollectSettings recover it when
                    // the app context reports 0.
                    Xamarin.Essentials.Preferences.Set("CompanyID", companyID);
                }
                else
                {
                    //Invalid info
                    RequestAlert("Company ID Invalid", "Please enter valid company ID", "OK");
                    IsBusy = false;
                    return;
                }


                //Login Setup
                if (Instantlogin == true && DefaultLocation == null)
                {
                    RequestAlert("Instant login Invalid", "Please select a default location to use the instant login feature", "OK");
                    IsBusy = false;
                    return;
                }

                Xamarin.Essentials.Preferences.Set("Instantlogin", Instantlogin);
                // The default location is saved whenever one is selected, even if instant login is
                // off. A null selection leaves any earlier saved value in place.
                if (DefaultLocation != null)
                    Xamarin.Essentials.Preferences.Set("DefaultLocation", DefaultLocation.LocationID); 

                //Logout Setup 
                if (Instantlogout == true && DefaultReason == null)
                {
                    RequestAlert("Instant logout Invalid", "Please select a default reason to use the instant logout feature", "OK");
                    IsBusy = false;
                    return;
                }

                Xamarin.Essentials.Preferences.Set("Instantlogout", Instantlogout);
                // This follows the same rule as the default location: a saved DefaultReason
                // persists even when instant logout is turned off.
                if (DefaultReason != null)
                    Xamarin.Essentials.Preferences.Set("DefaultReason", DefaultReason.ReasonID);

                //Record Type Setup
                Xamarin.Essentials.Preferences.Set("DisableTAMode", DisableTAMode);
                Xamarin.Essentials.Preferences.Set("DisableSFMode", DisableSFMode);
                Xamarin.Essentials.Preferences.Set("WAPTALocation", WAPTALocation);

                // Project choices are written only when projects are installed. Each ID is cast to
                // int so it uses the int preference overload that CollectProjects and
                // CollectProjectItems read back.
                if (ProjectsInstalled == true)
                {
                    if (SelectedDefaultProject != null)
                    {
                        Xamarin.Essentials.Preferences.Set("SelectedProjectID", (int)SelectedDefaultProject.JobID);
                        Xamarin.Essentials.Preferences.Set("SelectedProjectCode", SelectedDefaultProject.JobNumber);
                    }
                    if (SelectedDefaultProjectItem != null)
                    {
                        Xamarin.Essentials.Preferences.Set("SelectedProjectItemID", (int)SelectedDefaultProjectItem.ID);
                        Xamarin.Essentials.Preferences.Set("SelectedProjectItem", SelectedDefaultProjectItem.CostCode);
                    }
                }


                //Finally refresh settings
                await App.CollectServerSettings(CurrentWebAPIURL);

                // Server settings are fetched twice, two seconds apart, and the version check runs
                // only after the second fetch completes.
                await Task.Delay(2000);

                await App.CollectServerSettings(CurrentWebAPIURL);

                await CheckVersion();

            }
            catch (Exception)
            {

                // Because SaveClose is async void, a rethrown exception goes to the
                // synchronization context rather than to a caller that could catch it.
                throw;
            }
        }

        /// <summary>
        /// Sends the major, interim and hotfix numbers from Version. The method opens the PIN page
        /// only when the service answers with HttpCode "OK"; any other code shows the mismatch
        /// alert. Any exception, including a failed service call, is reported as a connection error
        /// instead.
        /// </summary>
        private async Task CheckVersion()
        {
            try
            {
                IsBusy = true;
                HttpResponse versionCompatible = null;

                await LoadAction(async () => { versionCompatible = await DataService.CheckVersion(CurrentWebAPIURL, Version.MajorVerison, Version.InterimVerison, Version.HotfixVerison); }, "Checking Version...");

                IsBusy = false;
                // The comparison is case-sensitive, so a code such as "ok" counts as a version
                // mismatch.
                if (versionCompatible.HttpCode == "OK")
                {
                    await App.PushPinPage();
                }
                else
                {
                    IsBusy = false;

                    RequestAlert("Version Mismatch", "This app is not compatible with your Obbezo SFDC package.\n\nContact your Sage administrator", "OK");
                }
            }
            catch (Exception e)
            {
                RequestAlert("Connection Error", "Unable to connect to server. Check connection and try again.", "OK");
            }

        }
    }
}
