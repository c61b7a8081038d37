/*
 * Holds the signed-in user's credentials, company, warehouse and licence data as a SQLite row
 * keyed by ID, and raises PropertyChanged for binding. Most values pass through three layers: a
 * public property, a private underscore property and a backing field, and each setter writes only
 * when the value differs. ID, SiJcRoleID, UserID and TALicenseExpiry skip the middle layer.
 */
using System;
using SQLite;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Models.Infrastructure
{
    public class UserLogin : IObbezoWebCredential, INotifyPropertyChanged
    {
        #region private properties
        /// <summary>
        /// Only the underscore properties below write these fields, except taLicenseExpiry, which
        /// TALicenseExpiry sets directly.
        /// </summary>
        private string username;
        private string authToken;
        private int    companyID;
        private long   warehouseID;
        private string webAPIURL;
        private string webAPIVersion;
        private string warehouseName;
        private string companyName;
        private string licenseInfo;
        private DateTime licenseExpiry;
        private DateTime taLicenseExpiry;
        #endregion

        // Binding Variables
        #region private backup for public properties
        private string pinValue;
        /// <summary>
        /// Backing fields for the single-layer properties ID, SiJcRoleID and UserID, each of which
        /// raises one event per change.
        /// </summary>
        private long _ID;
        private long _siJcRoleID;
        private long _userID;
        #endregion

        #region private calculated for ser

        /// <summary>
        /// On a real change, each underscore property raises PropertyChanged twice, first with the
        /// public name and then with its own name. Setting the same value raises nothing.
        /// </summary>
        private string _username { get => username; set { if (!string.Equals(username, value, StringComparison.Ordinal)) { username = value; OnPropertyChanged(nameof(Username)); OnPropertyChanged(nameof(_username)); } } }
        private string _authToken { get => authToken; set { if (!string.Equals(authToken, value, StringComparison.Ordinal)) { authToken = value; OnPropertyChanged(nameof(AuthToken)); OnPropertyChanged(nameof(_authToken)); } } }
        private int _companyID { get => companyID; set { if (companyID != value) { companyID = value; OnPropertyChanged(nameof(CompanyID)); OnPropertyChanged(nameof(_companyID)); } } }
        private long _warehouseID { get => warehouseID; set { if (warehouseID != value) { warehouseID = value; OnPropertyChanged(nameof(WarehouseID)); OnPropertyChanged(nameof(_warehouseID)); } } }
        private string _warehouseName { get => warehouseName; set { if (!string.Equals(warehouseName, value, StringComparison.Ordinal)) { warehouseName = value; OnPropertyChanged(nameof(WarehouseName)); OnPropertyChanged(nameof(_warehouseName)); } } }
        private string _companyName { get => companyName; set { if (!string.Equals(companyName, value, StringComparison.Ordinal)) { companyName = value; OnPropertyChanged(nameof(CompanyName)); OnPropertyChanged(nameof(_companyName)); } } }
        private string _webAPIURL { get => webAPIURL; set { if (!string.Equals(webAPIURL, value, StringComparison.Ordinal)) { webAPIURL = value; OnPropertyChanged(nameof(WebAPIURL)); OnPropertyChanged(nameof(_webAPIURL)); } } }
        private string _WebAPIVersion { get => webAPIVersion; set { if (!string.Equals(webAPIVersion, value, StringComparison.Ordinal)) { webAPIVersion = value; OnPropertyChanged(nameof(WebAPIVersion)); OnPropertyChanged(nameof(_WebAPIVersion)); } } }
        /// <summary>
        /// Strings compare ordinally here and below, so "abc" and "ABC" count as different values
        /// and both raise events.
        /// </summary>
        private string _pin { get => pinValue; set { if (pinValue != value) { pinValue = value; OnPropertyChanged(nameof(pin)); OnPropertyChanged(nameof(_pin)); } } }
        /// <summary>
        /// DateTime equality compares ticks only, so two values with the same ticks but a different
        /// Kind count as unchanged.
        /// </summary>
        private DateTime _licenseExpiry { get => licenseExpiry; set { if (!DateTime.Equals(licenseExpiry, value)) { licenseExpiry = value; OnPropertyChanged(nameof(LicenseExpiry)); OnPropertyChanged(nameof(_licenseExpiry)); } } }
        private string _licenseInfo { get => licenseInfo; set { if (!string.Equals(licenseInfo, value, StringComparison.Ordinal)) { licenseInfo = value; OnPropertyChanged(nameof(LicenseInfo)); OnPropertyChanged(nameof(_licenseInfo)); } } }
        #endregion

        /// <summary>
        /// SQLite-net primary key. LoginCoordinator looks rows up by this ID to choose between
        /// insert and update.
        /// </summary>
        [PrimaryKey]
        public long ID { get { return _ID; } set { if (_ID != value) { _ID = value; OnPropertyChanged(nameof(ID)); } } }
        public long SiJcRoleID { get { return _siJcRoleID; } set { if (_siJcRoleID != value) { _siJcRoleID = value; OnPropertyChanged(nameof(SiJcRoleID)); } } }

        #region web api
        /// <summary>
        /// A real change raises "Username" twice and "_username" once. The inner setter raises
        /// "Username" then "_username", and this setter raises "Username" again after it returns.
        /// The same pattern holds for every public property backed by an underscore property.
        /// </summary>
        public string Username { get => _username; set { if (_username != value) { _username = value; OnPropertyChanged(nameof(Username)); } } }
        public string AuthToken { get => _authToken; set { if (_authToken != value) { _authToken = value; OnPropertyChanged(nameof(AuthToken)); } } }
        public int CompanyID { get => _companyID; set { if (_companyID != value) { _companyID = value; OnPropertyChanged(nameof(CompanyID)); } } }
        public string CompanyName
        {
            get => _companyName;
            set
            {
                if (_companyName != value)
                {
                    _companyName = value;
                    OnPropertyChanged(nameof(CompanyName));
                }
            }
        }
        public long WarehouseID { get => _warehouseID; set { if (_warehouseID != value) { _warehouseID = value; OnPropertyChanged(nameof(WarehouseID)); } } }
        public string WarehouseName
        {
            get => _warehouseName;
            set
            {
                if (_warehouseName != value)
                {
                    _warehouseName = value;
                    OnPropertyChanged(nameof(WarehouseName));
                }
            }
        }
        public string WebAPIURL
        {
            get => _webAPIURL;
            set
            {
                if (_webAPIURL != value)
                {
                    _webAPIURL = value;
                    OnPropertyChanged(nameof(WebAPIURL));
                }
            }
        }
        public string WebAPIVersion
        {
            get => _WebAPIVersion;
            set
            {
                if (_WebAPIVersion != value)
                {
                    _WebAPIVersion = value;
                    OnPropertyChanged(nameof(WebAPIVersion));
                }
            }
        }

        public long UserID { get => _userID; set { if (_userID != value) { _userID = value; OnPropertyChanged(nameof(UserID)); } } }
        /// <summary>
        /// Kept as a string: LoginCoordinator parses it as a long to match a numeric PIN and also
        /// compares it as text against a TAG.
        /// </summary>
        public string pin { get => _pin; set { if (_pin != value) { _pin = value; OnPropertyChanged(nameof(pin)); } } }
        public DateTime LicenseExpiry
        {
            get => _licenseExpiry;
            set
            {
                if (_licenseExpiry != value)
                {
                    _licenseExpiry = value;
                    OnPropertyChanged(nameof(LicenseExpiry));
                }
            }
        }
        /// <summary>
        /// Single layer, so a change raises PropertyChanged only once, unlike LicenseExpiry.
        /// </summary>
        public DateTime TALicenseExpiry { get => taLicenseExpiry; set { if (taLicenseExpiry != value) { taLicenseExpiry = value; OnPropertyChanged(nameof(TALicenseExpiry)); } } }
        public string LicenseInfo
        {
            get => _licenseInfo;
            set
            {
                if (_licenseInfo != value)
                {
                    _licenseInfo = value;
                    OnPropertyChanged(nameof(LicenseInfo));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every call passes an explicit name, so CallerMemberName never supplies it. With no
        /// subscribers, nothing is raised.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        #endregion 
    }
}
