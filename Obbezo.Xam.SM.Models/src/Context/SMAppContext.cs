using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Objects.Activities;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;

namespace Obbezo.Xam.SM.Models.Context
{
    /// <summary>
    /// Process-wide state of the signed-in engineer: the current login and activity, kept as
    /// Setting rows holding their IDs so they survive a restart, and the server's options, which
    /// the data download stores as Setting rows under their AppSettings names.
    /// </summary>
    public class SMAppContext
    {
        public const string UserLoginKey = "UserLogin";
        public const string UserActivityKey = "UserActivity";
        public const string LastSyncDateKey = "LastSyncDate";
        public const string LastWebAPIURLKey = "LastWebAPIURL";
        public const string LastSyncDateFormat = "dd/MM/yy HH:mm";

        private static SMAppContext instance;

        private readonly ConcurrentDictionary<string, string> settingsCache = new ConcurrentDictionary<string, string>();
        private UserLogin _currentUserLogin;
        private bool _userLoginRead;
        private UserActivity _currentUserActivity;
        private bool _userActivityRead;

        private ILocalRepository LocalRepo { get; }

        /// <summary>
        /// Created on first use with the repository from AppContainer, so the container must be
        /// built before then.
        /// </summary>
        public static SMAppContext Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SMAppContext(AppContainer.Container.Resolve<ILocalRepository>());
                }
                return instance;
            }
        }

        private SMAppContext(ILocalRepository repo)
        {
            LocalRepo = repo;
        }

        /// <summary>
        /// The login requests are made with. Setting it stores the login's ID under "UserLogin";
        /// null removes that row.
        /// </summary>
        public UserLogin CurrentUserLogin
        {
            get
            {
                if (_currentUserLogin == null && !_userLoginRead)
                {
                    _userLoginRead = true;
                    var setting = LocalRepo.SingleOrDefault<Setting>(c => c.Key == UserLoginKey);
                    if (setting != null && long.TryParse(setting.Value, out var id))
                    {
                        _currentUserLogin = LocalRepo.SingleOrDefault<UserLogin>(c => c.ID == id);
                    }
                }
                return _currentUserLogin;
            }
            set
            {
                _currentUserLogin = value;
                _userLoginRead = true;
                StoreSetting(UserLoginKey, value?.ID.ToString());
                MessagingService.Current.SendMessage(MessageKeys.UserChanged, value?.Username ?? "");
            }
        }

        /// <summary>
        /// The activity the engineer is doing now; pages refresh on ActivityChanged.
        /// </summary>
        public UserActivity CurrentUserActivity
        {
            get
            {
                if (_currentUserActivity == null && !_userActivityRead)
                {
                    _userActivityRead = true;
                    var setting = LocalRepo.SingleOrDefault<Setting>(c => c.Key == UserActivityKey);
                    if (setting != null && int.TryParse(setting.Value, out var id))
                    {
                        _currentUserActivity = LocalRepo.SingleOrDefault<UserActivity>(c => c.ID == id);
                    }
                }
                return _currentUserActivity;
            }
            set
            {
                _currentUserActivity = value;
                _userActivityRead = true;
                StoreSetting(UserActivityKey, value?.ID.ToString());
                Xamarin.Forms.MessagingCenter.Instance.Send(new object(), MessageKeys.ActivityChanged);
            }
        }

        /// <summary>
        /// The web API address of the current login, or of the last successful login when no one
        /// is signed in.
        /// </summary>
        public string CurrentWebAPIURL => CurrentUserLogin?.WebAPIURL ?? GetSettingValue(LastWebAPIURLKey);

        /// <summary>
        /// When the engineer's data was last downloaded, or null if never.
        /// </summary>
        public DateTime? LastSyncDate
        {
            get
            {
                var value = GetSettingValue(LastSyncDateKey);
                if (DateTime.TryParseExact(value, LastSyncDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    return date;
                return null;
            }
        }

        /// <summary>
        /// The stored text of a setting, or null when there is none.
        /// </summary>
        public string GetSettingValue(AppSettings setting)
        {
            return GetSettingValue(setting.ToString());
        }

        /// <summary>
        /// A setting converted to T; a missing or unreadable value gives default(T).
        /// </summary>
        public T GetSettingValue<T>(AppSettings setting)
        {
            return GetSetting(setting.ToString(), default(T), TryConvert);
        }

        public string GetSetting(AppSettings setting)
        {
            return GetSettingValue(setting.ToString());
        }

        public T GetSetting<T>(AppSettings setting, T defaultValue, TryParseSetting<T> parse)
        {
            return GetSetting(setting.ToString(), defaultValue, parse);
        }

        /// <summary>
        /// A setting read with the given parser; a missing or unreadable value gives
        /// defaultValue.
        /// </summary>
        public T GetSetting<T>(string key, T defaultValue, TryParseSetting<T> parse)
        {
            var value = GetSettingValue(key);
            if (value != null && parse(value, out var result))
                return result;
            return defaultValue;
        }

        /// <summary>
        /// Forgets the settings read so far, after the stored options have been replaced.
        /// </summary>
        public void ClearSettingsCache()
        {
            settingsCache.Clear();
        }

        /// <summary>
        /// Passes the error to the registered error handler.
        /// </summary>
        public bool HandleError(Exception ex, string actionThatFailed = "", bool quietly = false)
        {
            return AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, actionThatFailed, quietly);
        }

        private string GetSettingValue(string key)
        {
            if (settingsCache.TryGetValue(key, out var cached))
                return cached;
            var setting = LocalRepo.SingleOrDefault<Setting>(c => c.Key == key);
            if (setting == null)
                return null;
            settingsCache[key] = setting.Value;
            return setting.Value;
        }

        private void StoreSetting(string key, string value)
        {
            settingsCache.TryRemove(key, out _);
            var setting = LocalRepo.SingleOrDefault<Setting>(c => c.Key == key);
            if (value == null)
            {
                if (setting != null)
                    LocalRepo.DeleteByID(setting);
                return;
            }
            LocalRepo.CreateUpdateRecord<Setting>(c => c.Key == key, c =>
            {
                c.Key = key;
                c.Value = value;
            }, false);
        }

        private static bool TryConvert<T>(string value, out T result)
        {
            result = default(T);
            try
            {
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (type == typeof(string))
                {
                    result = (T)(object)value;
                    return true;
                }
                var converter = TypeDescriptor.GetConverter(type);
                result = (T)converter.ConvertFromInvariantString(value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Reads a stored setting's text as a value.
    /// </summary>
    public delegate bool TryParseSetting<T>(string value, out T result);
}
