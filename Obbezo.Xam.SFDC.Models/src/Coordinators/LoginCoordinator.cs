/*
 * Signs a user in against the web API and keeps the result. LoginWeb probes a URL. LoginUser
 * fetches the employee for the pin held in the injected UserLogin, checks the match, fills the
 * login from the server record, saves it locally and publishes it through AppContext and
 * Preferences. LogOut removes the stored login and clears AppContext.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using Autofac;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.Models.Coordinators
{
    public class LoginCoordinator : DataCoordinator
    {

        #region Constructors
        /// <summary>
        /// Null when the three-argument constructor is used, in which case LoginUser throws
        /// NullReferenceException on its first access.
        /// </summary>
        private UserLogin login;
        /// <summary>
        /// With Autofac, resolving this delegate lets a caller supply the UserLogin while the
        /// container fills the other constructor arguments.
        /// </summary>
        public delegate LoginCoordinator Factory(UserLogin login);
        public LoginCoordinator(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base (ds,repo, errorHandler) {}
        public LoginCoordinator(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler, UserLogin login) : base(ds, repo, errorHandler)
        {
            this.login = login;
        }
        #endregion

        #region Interface
        public async Task<Dictionary<string, HttpStatusCode>> LoginWeb(string webAPIURL)
        {
            Dictionary<string, HttpStatusCode> status = await DataService.QueryWebAPI(webAPIURL);
            // Values.First throws if the service returns an empty dictionary, and only the first
            // entry's status decides whether the URL is recorded.
            if(status.Values.First() == HttpStatusCode.Unauthorized) { AppContext.Instance.CurrentWebAPILogin = webAPIURL; }
            return status;
        }
        public async Task<Boolean> LoginUser(int companyID)
        {
            Boolean result = false;
            SFDCUser userLogin = await DataService.GetEmployee(login.WebAPIURL, login.pin.ToString(), companyID);
            // The typed pin matches either the numeric PIN, when it parses as a long, or the TAG
            // string. For example, pin "0042" parses to 42 and matches PIN 42, while "A7" can only
            // match a TAG of "A7".
            if (userLogin != null && ((long.TryParse(login.pin, out var typedPin) && userLogin.PIN == typedPin) || userLogin.TAG == login.pin))
            {
                login.ID = Convert.ToInt32(userLogin.ID); //get login ID
                login.Username = userLogin.FullName;
                login.UserID = Convert.ToInt32(userLogin.EmployeeNumber); //ID saved in SQL
                login.LicenseInfo = userLogin.LicenseInfo;
                login.LicenseExpiry = Convert.ToDateTime(userLogin.LicenseExpiry);
                login.TALicenseExpiry = userLogin.TALicenseExpiry;
                login.WebAPIURL = login.WebAPIURL; //Base URL
                login.CompanyID = companyID;
                login.SiJcRoleID = userLogin.SiJcRoleID;
                login.AuthToken = GetAuthToken("API_USERNAME", "API_PASSWORD");
                var savedID = login.ID;
                // The predicate compares against the copied ID: an existing row with that ID is
                // updated, otherwise the login is inserted.
                if (await LocalRepo.SingleOrDefault<UserLogin>(c => c.ID == savedID) == null) await LocalRepo.Insert<UserLogin>(login, true);
                else await LocalRepo.Update<UserLogin>(login,true);
                AppContext.Instance.CurrentUserLogin = login; //Set current Userlogin in the AppContext
                AppContext.Instance.CurrentWebAPILogin = login.WebAPIURL; //set login in Appcontext
                AppContext.Instance.CurrentCompanyID = companyID.ToString(); // save CurrentCompany
				//Add user details in Preferences
				Preferences.Set("SFDCLicensed", userLogin.ShopFloorAppLicensed == "True" ? true : false); //To check if JC / SFDC licensed
				// As with the licence flag above, only the exact, case-sensitive string "True"
				// stores true, and any other value, including "true" or null, stores false.
				Preferences.Set("UserWorkToOnly", userLogin.UserWorkToOnly == "True" ? true : false);// To check if UserWorkToOnly access enabled
                result = true;
            }
            return result;
        }
        public static string GetAuthToken(string username, string password)
        {
            // Encodes "username:password" as ISO-8859-1 bytes, then Base64, the HTTP Basic scheme.
            // For example, "a" and "b" give "a:b", which yields "Basic YTpi".
            string auth = Convert.ToBase64String(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(username + ":" + password));
            return "Basic " + auth;
        }

        public void LogOut()
        {
            // Does nothing when no user is signed in. Otherwise the stored row is removed by ID
            // before the context is cleared.
            if (AppContext.Instance.CurrentUserLogin != null)
            {
                UserLogin ul = AppContext.Instance.CurrentUserLogin;
                LocalRepo.DeleteByID<UserLogin>(ul);
                AppContext.Instance.CurrentUserLogin = null;
            }
        }
        #endregion


    }
}
