/*
 * Handles sign-in and sign-out: the instance methods hand login, PIN and auth GUID checks to the
 * injected unit of work, GetAuthToken builds an HTTP Basic authorization value, and LogOut wipes
 * local data for the current user.
 */
using System;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Services;

namespace Obbezo.Xam.SM.Models.Coordinators {
	public class LoginCoordinator {
		private IUnitOfWork UoW { get; set; }
		private ILocalRepository LocalRepo { get; set; }

		public LoginCoordinator(IUnitOfWork ds, ILocalRepository repo) {
			UoW = ds;
			LocalRepo = repo;
		}

		public async Task<LoginResult> Login(UserLogin UserLogin) {
            return await UoW.TryLogin(UserLogin);
		}

		public async Task<string> CheckPin(string pin) {
			return await UoW.CheckAuthenticationPin(pin);
		}

		public async Task<string> GetAuthGuid(string storedAuthGuid) {
			return await UoW.GetAuthenticationGuid(storedAuthGuid);
		}

		public static string GetAuthToken(string username, string password) {
			// Joins username and password with a colon, encodes the text as ISO-8859-1 bytes, then
			// as Base64 behind "Basic "; for example, user a with password b gives "Basic YTpi".
			string authInfo = username + ":" + password;
			authInfo = Convert.ToBase64String(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(authInfo));
			authInfo = "Basic " + authInfo;
			return authInfo;
		}

        public void LogOut()
        {
            // Does nothing when no user is logged in; otherwise all tables are cleared and the
            // user record deleted before the context's login is set to null.
            if (SMAppContext.Instance.CurrentUserLogin != null)
            {
                UoW.ClearAllTables();
                var user = SMAppContext.Instance.CurrentUserLogin;
                LocalRepo.DeleteByID(user);
                SMAppContext.Instance.CurrentUserLogin = null;
            }
        }
    }
}
