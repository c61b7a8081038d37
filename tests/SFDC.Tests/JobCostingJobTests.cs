using System.IO;
using System.Linq;
using System.Threading;
using Autofac;
using Newtonsoft.Json.Linq;
using Obbezo.Xam.SFDC;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Coordinators;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Views;
using Obbezo.Xam.SFDC.Views.Infrastructure;
using WebApi;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;
using Forms = ConsolePlatform.Forms;

namespace SFDC.Tests
{
    /// <summary>
    /// The projects, job costing, project activity, machines and Bluetooth scanner jobs. They lie
    /// behind the PIN login's licence check, which the server always fails: each test sets what a
    /// licensed shop floor login leaves and starts at the home page.
    /// </summary>
    public class JobCostingJobTests
    {
        /// <summary>
        /// Connects to company 1, then sets what a licensed login of the employee leaves (the login
        /// in the app's database and context, the SFDC licence preferences) and shows home, as
        /// PINPageVM does once the licence check passes.
        /// </summary>
        internal static Session LicensedHome(long userID = 3)
        {
            var s = Session.Start();
            s.Connect();
            s.Do("answer OK");
            var employee = s.Server.Store.Sfdc.Company(1).Employees.First(e => e.Long("id") == userID);
            var login = new UserLogin
            {
                ID = userID, Username = employee.Str("fn"), UserID = employee.Long("en"), pin = employee.Str("_PIN"),
                SiJcRoleID = employee.Long("roleID"), WebAPIURL = s.Server.ApiUrl, CompanyID = 1,
                AuthToken = LoginCoordinator.GetAuthToken("API_USERNAME", "API_PASSWORD")
            };
            AppContainer.Container.Resolve<IAsyncLocalRepository>().Insert(login, true).Wait();
            AppContext.Instance.CurrentUserLogin = login;
            Preferences.Set("SFDCLicensed", true);
            Preferences.Set("SFDCLicenseStringEnabled", true);
            Forms.Invoke(() => App.PushHome());
            // The dashboard's own checks (active operations) are other jobs: their alerts are let go.
            s.Screen.ToString();
            while (ConsolePlatform.Dialogs.Top != null)
                s.Do("answer " + ConsolePlatform.Dialogs.Top.Buttons.Last());
            return s;
        }

        /// <summary>
        /// Taps the text once it is on screen, and gives the screen once it shows what is awaited:
        /// the levels and their operations load on tasks the console's idle wait does not see.
        /// </summary>
        internal static string Tap(Session s, string text, string awaited = null)
        {
            s.Until(text);
            var screen = s.Do("tap " + text);
            return awaited == null ? screen : s.Until(awaited, screen);
        }

        /// <summary>Down the levels of project P-1001 to the user's operations of header OH-9401.</summary>
        internal static string OpenEastWall(Session s)
        {
            foreach (var level in new[] { "Projects", "P-1001", "Fit out", "Kitchen units", "Install base units" })
                Tap(s, level);
            return Tap(s, "east wall");
        }

        internal static bool Eventually(System.Func<bool> check)
        {
            for (var i = 0; i < 50 && !check(); i++)
                Thread.Sleep(100);
            return check();
        }

        internal static JObject Open(Session s, long operationID) => s.Server.Store.Sfdc.Company(1).JobActivities
            .SingleOrDefault(a => a.Long("_OperationID") == operationID && a.Date("_End") == null);

        [Fact]
        public void ProjectsListShowsLiveOrCompleteProjects()
        {
            using var s = LicensedHome();

            var screen = Tap(s, "Projects", "] P-1001");
            Assert.Contains("] P-1002", screen);
            Assert.DoesNotContain("] P-0990", screen);

            s.Do("tap Complete");
            screen = s.Do("tap Live");
            Assert.Contains("] P-0990", screen);
            Assert.DoesNotContain("] P-1001", screen);
            Assert.False(Preferences.Get("ProjectsLiveEnabled", true));

            screen = Tap(s, "P-0990", "Roofing");
            Assert.Contains("== Project Detail ==", screen);
            Assert.Contains("1 Roofing", screen);
        }

        [Fact]
        public void StartsAndStopsAJobOperationAtARate()
        {
            using var s = LicensedHome();
            var screen = s.Until("2 JO-9502", OpenEastWall(s));
            Assert.Contains("1 JO-9501", screen);
            Assert.Contains("2 JO-9502", screen);
            Assert.DoesNotContain("JO-9503", screen);

            Tap(s, "Fit base carcasses", "(one of: Standard | Overtime)");
            Assert.Contains("(Standard) (Overtime) (Cancel)", s.Do("tap START"));
            screen = s.Until("[ START ] (disabled)", s.Do("answer Overtime"));
            Assert.Contains("Activity Started", screen);
            Assert.Equal(2, Open(s, 9501).Long("_RateID"));

            s.Do("tap STOP/PAUSE");
            screen = s.Do("answer Waiting for material");
            Assert.Contains("Project Activity Stopped/Paused Successfully.", s.Until("Stopped/Paused", screen));
            Assert.Null(Open(s, 9501));
            Assert.Equal(2, s.Server.Store.Sfdc.Company(1).JobActivities.Last().Long("_StopReasonID"));
            s.Do("back");
            Assert.Contains("[ START ]\n", s.Until("[ START ]\n", s.Screen.Replace("\r", "")));
        }

        [Fact]
        public void TeamScanNarrowsTheProjectActivityListAndOpensTheOperation()
        {
            using var s = LicensedHome();
            // Nothing in the app opens the list; it is shown as a phone head would, with the user's
            // operations of a header.
            var operations = AppContainer.Container.Resolve<IWABDataService>().GetJobSubOperations(9401, 3).Result;
            Forms.Invoke(() => App.PushDetailAsync(new ProjectActivityList(operations)));
            Assert.Contains("JO-9501", s.Until("JO-9501"));

            var screen = s.Do("scan 14");
            Assert.DoesNotContain("JO-9501", screen);
            Assert.Contains("JO-9502", screen);

            Tap(s, "JO-9502", "(one of: Standard | Overtime)");
            s.Do("tap START");
            screen = s.Until("[ START ] (disabled)", s.Do("answer Standard"));
            Assert.Contains("== Project Detail ==", screen);
            Assert.Equal(1, Open(s, 9502).Long("_RateID"));
        }

        [Fact]
        public void MachinesListShowsEveryMachineToSearchOrScan()
        {
            using var s = LicensedHome();

            var screen = Tap(s, "Machines", "PRESS-02").Replace("\r", "");
            Assert.Contains("3. CNC-05\n  4. LAS-01\n  5. PRESS-01\n  6. PRESS-02", screen);
            screen = s.Do("type Search hydraulic");
            Assert.Contains("PRESS-01", screen);
            Assert.DoesNotContain("PRESS-02", screen);

            s.Do("type Search ");
            screen = s.Do("scan press-02");
            Assert.Contains("1. PRESS-02", screen);
            Assert.DoesNotContain("CNC-05", screen);
        }

        [Fact]
        public void ConnectsAPairedScannerAndKeepsItsName()
        {
            using var s = LicensedHome();
            Forms.Invoke(() => App.PushDetailAsync(new BluetoothDevices()));
            Assert.Contains("No devices to display.", s.Screen);

            // The console user pairs two scanners with this machine.
            File.WriteAllLines(Path.Combine(s.DataFolder, "bluetooth-paired.txt"), new[] { "Zebra CS4070", "Honeywell 1902" });
            Forms.Invoke(() => App.PushDetailAsync(new BluetoothDevices()));
            Assert.Contains("2. Honeywell 1902", s.Until("Honeywell"));

            s.Do("tap Honeywell 1902");
            var page = (BluetoothDevices)App.CurrentPage;
            Assert.True(AppState.ScannerAttached);
            var repo = AppContainer.Container.Resolve<IAsyncLocalRepository>();
            // The list reloads and the name is kept on tasks the console's idle wait does not see.
            Assert.True(Eventually(() => repo.SingleOrDefault<Setting>(c => c.Key == "LastBTDevice").Result?.Value == "Honeywell 1902"));
            Assert.True(Forms.Invoke(() => page.ViewModel.ListItems.Single(d => d.Name == "Honeywell 1902").IsConnected));

            Forms.Invoke(() => DependencyService.Get<IBluetoothHandler>().Cancel());
            Assert.False(AppState.ScannerAttached);
            // The list is changed on the UI thread, so it is read there.
            Assert.True(Eventually(() => Forms.Invoke(() => !page.ViewModel.ListItems.Any(d => d.IsConnected))));
        }
    }
}
