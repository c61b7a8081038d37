using System.Threading.Tasks;
using Autofac;
using Obbezo.Xam.SFDC;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Coordinators;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Views;
using Xamarin.Essentials;
using Xunit;
using Forms = ConsolePlatform.Forms;

namespace SFDC.Tests
{
    /// <summary>
    /// The jobs behind the PIN login's licence check start from the state a licensed login leaves:
    /// the device connected to the server, the user logged in by the login coordinator, and the
    /// licence preferences the code reads set as a licensed company's would be. The server itself
    /// refuses every licence.
    /// </summary>
    public static class BehindLicence
    {
        public static void LogIn(this Session s, string pin, string company = "Obbezo Demo Ltd", int companyID = 1)
        {
            s.Connect(company);
            s.Do("answer OK");
            var login = new UserLogin { pin = pin, WebAPIURL = s.Server.ApiUrl };
            Assert.True(Task.Run(() => AppContainer.Container.Resolve<LoginCoordinator.Factory>()(login).LoginUser(companyID)).GetAwaiter().GetResult());
            Preferences.Set("TALicenseStringEnabled", true);
            Preferences.Set("SFDCLicenseStringEnabled", true);
            Preferences.Set("SFDCLicensed", true);
        }

        /// <summary>The page a T&A user's login opens.</summary>
        public static string OpenAttendance(this Session s)
        {
            Forms.Invoke(() => App.PushModalAsync(new AttendancePage()));
            return s.Screen;
        }

        /// <summary>The menu and dashboard a shop floor user's login opens.</summary>
        public static string OpenHome(this Session s)
        {
            Forms.Invoke(() => App.PushHome());
            return s.Screen;
        }
    }
}
