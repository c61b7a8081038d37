/*
 * Process-wide access point for app settings, kept as key/value Setting rows in the local
 * repository, and for the current user login. Each setting has an async getter that maps a missing
 * row to a default. Each also has an async setter that updates or inserts the row, or deletes it
 * for false or null. The synchronous properties block on those async methods. Apart from the
 * cached user login, every value is read from the repository on each call.
 */
using Autofac;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Obbezo.Xam.SFDC.Models.Context
{
    public class AppContext
    {
        /// <summary>
        /// Created on the first read of Instance. The repository is resolved from
        /// AppContainer.Container at that moment, so the container has to be built before Instance
        /// is first used.
        /// </summary>
        private static AppContext instance;

        /// <summary>
        /// Filled by GetCurrentUserLogin and SetCurrentUserLogin. Null means either not loaded yet
        /// or no login, and in both cases the getter queries the repository again.
        /// </summary>
        private UserLogin _currentUserLogin;
        /// <summary>
        /// _webLogin and _companyLogin only gate GetCurrentWebAPI and GetCurrentCompanyID: while
        /// they are null those methods read the repository, otherwise they return empty text.
        /// </summary>
        private WebLogin _webLogin;
        private CompanyLogin _companyLogin;

        private IAsyncLocalRepository LocalRepo { get; set; }
        public static AppContext Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AppContext(AppContainer.Container.Resolve<IAsyncLocalRepository>());
                }
                return instance;
            }
        }
        /// <summary>
        /// Private, so Instance is the only way to obtain an AppContext.
        /// </summary>
        private AppContext(IAsyncLocalRepository repo)
        {
            LocalRepo = repo;
        }
        
        /// <summary>
        /// These synchronous wrappers block the calling thread with Wait, and a failure inside the
        /// async method surfaces as an AggregateException. The awaits in this class use
        /// ConfigureAwait(false), so their own continuations do not need the blocked thread's
        /// synchronization context.
        /// </summary>
        public UserLogin CurrentUserLogin
        {
            get
            {
                Task<UserLogin> t = GetCurrentUserLogin();
                t.Wait();
                return t.Result;
            }
            set
            {
                SetCurrentUserLogin(value).Wait();
            }
        }
        /// <summary>
        /// Reads "0" when no Company ID row exists; assigning null deletes the row.
        /// </summary>
        public string CurrentCompanyID
        {
            get
            {
                Task<string> t = GetCurrentCompanyID();
                t.Wait();
                return t.Result;
            }
            set
            {
                SetCurrentCompanyID(value).Wait();
            }
        }
        /// <summary>
        /// Backed by the WebAPIURL setting row through GetCurrentWebAPI and SetCurrentWebAPIURL.
        /// </summary>
        public string CurrentWebAPILogin
        {
            get
            {
                Task<string> t = GetCurrentWebAPI();
                t.Wait();
                return t.Result;
            }
            set
            {
                SetCurrentWebAPIURL(value).Wait();
            }
        }

        /// <summary>
        /// A boolean setting is true only when its row exists with Value exactly "True", the text
        /// bool.ToString gives for true. A missing row, or other text such as "true", reads as
        /// false. The OperationsLogin, LabourOnly and TALogin getters below use the same rule.
        /// </summary>
        public async Task<bool> GetCurrentSetting_TimeDiffOn()
        {
            bool timeDiffOn = false;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "TimeDiffOn").ConfigureAwait(false);
            if (setting != null && setting.Value == "True")
            {
                timeDiffOn = true;
            }
            return timeDiffOn;
        }
        /// <summary>
        /// No parsing happens here, so the text stored by SetCurrentSetting_ServerDeviceTimeDiff
        /// comes back unchanged, or "0" when the row is missing or its value is empty.
        /// </summary>
        public async Task<string> GetCurrentSetting_ServerDeviceTimeDiff()
        {
            var timeDiff = "0";
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "ServerDeviceTimeDiff").ConfigureAwait(false);
            if (setting != null && !String.IsNullOrEmpty(setting.Value))
            {
                timeDiff = setting.Value;
            }
            return timeDiff;
        }
        /// <summary>
        /// Reads the OperationsLogin key, the same key SetCurrentSetting_OperationsOnly writes.
        /// </summary>
        public async Task<bool> GetCurrentSetting_OperationsOnly()
        {
            var operationsOnly = false;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "OperationsLogin").ConfigureAwait(false);
            if (setting != null && setting.Value == "True")
            {
                operationsOnly = true;
            }
            return operationsOnly;
        }
        public async Task<bool> GetCurrentSetting_LabourOnly()
        {
            var labourOnly = false;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "LabourOnly").ConfigureAwait(false);
            if (setting != null && setting.Value == "True")
            {
                labourOnly = true;
            }
            return labourOnly;
        }
        public async Task<bool> GetCurrentSetting_TALogin()
        {
            var taLogin = false;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "TALogin").ConfigureAwait(false);
            if (setting != null && setting.Value == "True")
            {
                taLogin = true;
            }
            return taLogin;
        }
        /// <summary>
        /// Returns empty text both when the WebAPIURL row is missing and when _webLogin is set, so
        /// callers cannot tell those cases apart.
        /// </summary>
        public async Task<string> GetCurrentWebAPI()
        {
            if (_webLogin == null)
            {
                string webAPIString = "";
                var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "WebAPIURL").ConfigureAwait(false);
                if (setting != null)
                {
                    webAPIString = setting.Value;
                }
                return webAPIString;
            }
            return "";
        }
        /// <summary>
        /// A missing row yields "0", while a non-null _companyLogin yields empty text. The key
        /// "Company ID" contains a space and must match SetCurrentCompanyID exactly.
        /// </summary>
        public async Task<string> GetCurrentCompanyID()
        {
            if (_companyLogin == null)
            {
                string returnString = "";
                var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "Company ID").ConfigureAwait(false);
                if (setting != null)
                {
                    returnString = setting.Value;
                }
                else
                {
                    returnString = "0";
                }
                return returnString;
            }
            return "";
        }
        /// <summary>
        /// Loads once and then serves the cache. The UserLogin setting holds the login's ID as
        /// text: "42" parses to 42, and the UserLogin row with ID 42 is cached and returned. A
        /// missing setting, text that is not an integer, or no matching row leaves the cache null,
        /// so null is returned and the next call tries again.
        /// </summary>
        public async Task<UserLogin> GetCurrentUserLogin()
        {
            if (_currentUserLogin == null)
            {
                var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "UserLogin").ConfigureAwait(false);
                if (setting != null)
                {
                    int temp = 0;
                    bool b = Int32.TryParse(setting.Value, out temp);
                    if (b)
                    {
                        var login = await LocalRepo.SingleOrDefault<UserLogin>(c => c.ID == temp).ConfigureAwait(false);
                        _currentUserLogin = login;
                    }
                }
            }
            return _currentUserLogin;
        }
        /// <summary>
        /// Writing true upserts the row with Value "True". Writing false deletes the row, which the
        /// getter reads as false just like an absent row. The OperationsOnly, LabourOnly and
        /// TALogin setters follow the same pattern.
        /// </summary>
        public async Task SetCurrentSetting_TimeDiffOn(bool value)
        {
            bool _timeDiffOn = value;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "TimeDiffOn").ConfigureAwait(false);
            if (value)
            {
                if (setting != null)
                {
                    setting.Value = _timeDiffOn.ToString();
                    await LocalRepo.Update(setting).ConfigureAwait(false);
                }
                else
                {
                    setting = new Setting();
                    setting.Key = "TimeDiffOn";
                    setting.Value = _timeDiffOn.ToString();
                    await LocalRepo.Insert(setting).ConfigureAwait(false);
                }
            }
            else
            {
                if (setting != null)
                {
                    await LocalRepo.DeleteByID(setting).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Null deletes the row. Any other text, including empty text, is stored, though an empty
        /// value reads back as "0".
        /// </summary>
        public async Task SetCurrentSetting_ServerDeviceTimeDiff(string value)
        {
            string _timeDiff = value;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "ServerDeviceTimeDiff").ConfigureAwait(false);
            if (_timeDiff != null)
            {
                if (setting != null)
                {
                    setting.Value = _timeDiff;
                    await LocalRepo.Update(setting).ConfigureAwait(false);
                }
                else
                {
                    setting = new Setting();
                    setting.Key = "ServerDeviceTimeDiff";
                    setting.Value = _timeDiff;
                    await LocalRepo.Insert(setting).ConfigureAwait(false);
                }
            }
            else
            {
                if (setting != null)
                {
                    await LocalRepo.DeleteByID(setting).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Writes the OperationsLogin key read by GetCurrentSetting_OperationsOnly.
        /// </summary>
        public async Task SetCurrentSetting_OperationsOnly(bool value)
        {
            bool _operationsOnly = value;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "OperationsLogin").ConfigureAwait(false);
            if (value)
            {
                if (setting != null)
                {
                    setting.Value = _operationsOnly.ToString();
                    await LocalRepo.Update(setting).ConfigureAwait(false);
                }
                else
                {
                    setting = new Setting();
                    setting.Key = "OperationsLogin";
                    setting.Value = _operationsOnly.ToString();
                    await LocalRepo.Insert(setting).ConfigureAwait(false);
                }
            }
            else
            {
                if (setting != null)
                {
                    await LocalRepo.DeleteByID(setting).ConfigureAwait(false);
                }
            }
        }
        public async Task SetCurrentSetting_LabourOnly(bool value)
        {
            bool _labourOnly = value;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "LabourOnly").ConfigureAwait(false);
            if (value)
            {
                if (setting != null)
                {
                    setting.Value = _labourOnly.ToString();
                    await LocalRepo.Update(setting).ConfigureAwait(false);
                }
                else
                {
                    setting = new Setting();
                    setting.Key = "LabourOnly";
                    setting.Value = _labourOnly.ToString();
                    await LocalRepo.Insert(setting).ConfigureAwait(false);
                }
            }
            else
            {
                if (setting != null)
                {
                    await LocalRepo.DeleteByID(setting).ConfigureAwait(false);
                }
            }
        }
        public async Task SetCurrentSetting_TALogin(bool value)
        {
            bool _taLogin = value;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "TALogin").ConfigureAwait(false);
            if (value)
            {
                if (setting != null)
                {
                    setting.Value = _taLogin.ToString();
                    await LocalRepo.Update(setting).ConfigureAwait(false);
                }
                else
                {
                    setting = new Setting();
                    setting.Key = "TALogin";
                    setting.Value = _taLogin.ToString();
                    await LocalRepo.Insert(setting).ConfigureAwait(false);
                }
            }
            else
            {
                if (setting != null)
                {
                    await LocalRepo.DeleteByID(setting).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Null deletes the row. Empty text is stored and reads back as empty from
        /// GetCurrentWebAPI.
        /// </summary>
        public async Task SetCurrentWebAPIURL(string value)
        {
            string _webAPIURL = value;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "WebAPIURL").ConfigureAwait(false);
            if (value != null)
            {
                if (setting != null)
                {
                    setting.Value = _webAPIURL;
                    await LocalRepo.Update(setting).ConfigureAwait(false);
                }
                else
                {
                    setting = new Setting();
                    setting.Key = "WebAPIURL";
                    setting.Value = _webAPIURL;
                    await LocalRepo.Insert(setting).ConfigureAwait(false);
                }
            }
            else
            {
                if (setting != null)
                {
                    await LocalRepo.DeleteByID(setting).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Null deletes the row, after which CurrentCompanyID reads "0".
        /// </summary>
        public async Task SetCurrentCompanyID(string value)
        {
            string _companyID = value;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "Company ID").ConfigureAwait(false);
            if (value != null)
            {
                if (setting != null)
                {
                    setting.Value = _companyID;
                    await LocalRepo.Update(setting).ConfigureAwait(false);
                }
                else
                {
                    setting = new Setting();
                    setting.Key = "Company ID";
                    setting.Value = _companyID;
                    await LocalRepo.Insert(setting).ConfigureAwait(false);
                }
            }
            else
            {
                if (setting != null)
                {
                    await LocalRepo.DeleteByID(setting).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// The cache is set before the repository write, so GetCurrentUserLogin returns the new
        /// value even if the write fails. Only value.ID is stored as text, so a later uncached read
        /// finds the login only if a UserLogin row with that ID is in the repository.
        /// </summary>
        public async Task SetCurrentUserLogin(UserLogin value)
        {
            this._currentUserLogin = value;
            var setting = await LocalRepo.SingleOrDefault<Setting>(c => c.Key == "UserLogin").ConfigureAwait(false);
            if (value != null)
            {
                if (setting != null)
                {
                    setting.Value = value.ID.ToString();
                    await LocalRepo.Update(setting).ConfigureAwait(false);
                }
                else
                {
                    setting = new Setting();
                    setting.Key = "UserLogin";
                    setting.Value = value.ID.ToString();
                    await LocalRepo.Insert(setting).ConfigureAwait(false);
                }
            }
            else
            {
                // With null, the cache has already been cleared above and the row is deleted here,
                // so the next GetCurrentUserLogin returns null.
                if (setting != null)
                {
                    await LocalRepo.DeleteByID(setting).ConfigureAwait(false);
                }
            }
        }
    }
}
