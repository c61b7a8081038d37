/*
 * Checks the rules under the user flows directly, mostly without a server: which probe answer
 * counts as reachable, the version check, how PINPageVM turns the licence strings in Preferences
 * into enable flags, alerts and its version text, and how HomeMenuViewModel builds its menu from
 * preference flags. View models are built and private methods called through Forms.Invoke, so they
 * run on the UI thread as in the app.
 */
using System.Linq;
using System.Reflection;
using Autofac;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.ViewModels.Architecture;
using Obbezo.Xam.SFDC.ViewModels.Dashboard;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Obbezo.Xam.SFDC.Dependency;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using Forms = ConsolePlatform.Forms;

namespace SFDC.Tests
{
    /// <summary>
    /// The rules the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void OnlyA401FromTheProbeCountsAsReachable()
        {
            using var s = Session.Start();
            // This address answers, but with 404: the server is not there.
            s.Do("type URL " + s.Server.BaseUrl + "elsewhere/api/");
            var screen = s.Do("tap CONNECT");
            Assert.Contains("Unable to contact web API server", screen);
            // The alert names the HTTP status the probe got, here NotFound.
            Assert.Contains("NotFound", screen);
            s.Do("answer OK");

            // With the server stopped nothing answers at all, which gives a different message from
            // an answer that is not 401.
            s.Server.StopAsync().GetAwaiter().GetResult();
            s.Do("type URL " + s.Server.ApiUrl);
            screen = s.Do("tap CONNECT");
            Assert.Contains("Unable to contact server", screen);
            Assert.Contains("== ConnectToAPIPage ==", s.Do("answer OK"));
        }

        [Fact]
        public void AVersionTheServerRefusesStopsAtSettings()
        {
            using var s = Session.Start();
            // A package major version of 222 makes the version check fail; OK then leads to
            // Settings.
            s.Server.Store.Sfdc.PackageVersion.Major = 222;

            var screen = s.Connect();
            Assert.Contains("== dialog: Version Mismatch ==", screen);
            Assert.Contains("== Settings ==", s.Do("answer OK"));
        }

        /// <summary>
        /// Each row gives the TA and SFDC licence strings, the enable flags expected, an alert text
        /// expected on screen (null for none) and the module names put before the version.
        /// </summary>
        [Theory]
        [InlineData("NoKey", "NoKey", false, false, "Licensing Error", "")]
        [InlineData("Valid", "Expiring in 10 days", true, true, "SFDC - Expiring in 10 days", "T&A|SFDC")]
        [InlineData("Expired", "Error", false, false, "Time & Attendance license expired on", "")]
        [InlineData("Error", "Valid", false, true, null, "SFDC")]
        public void LicenceStringsGiveTheEnableFlagsAndAlerts(string ta, string sfdc, bool taEnabled, bool sfdcEnabled, string alert, string modules)
        {
            using var s = Session.Start(withServer: false);
            Preferences.Set("TALicenseDetails", ta);
            Preferences.Set("SFDCLicenseDetails", sfdc);
            var vm = Forms.Invoke(() => AppContainer.Container.Resolve<PINPageVM>());

            // ValidateLicenses is private, so it is called by reflection, on the UI thread.
            Forms.Invoke(() => typeof(PINPageVM).GetMethod("ValidateLicenses", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null));
            var screen = s.Screen;

            // The default is the opposite of the expected value, so the test fails if the flag was
            // never written.
            Assert.Equal(taEnabled, Preferences.Get("TALicenseStringEnabled", !taEnabled));
            Assert.Equal(sfdcEnabled, Preferences.Get("SFDCLicenseStringEnabled", !sfdcEnabled));
            // VersionNo is the modules, " Version " and the platform's version, so with no module
            // it starts with a space.
            Assert.Equal(modules + " Version " + DependencyService.Get<IVersionNo>().Version, vm.VersionNo);
            if (alert == null)
                Assert.DoesNotContain("dialog", screen);
            else
                Assert.Contains(alert, screen);
        }

        /// <summary>
        /// With no flags only the four fixed items show; WOPInstalled and ProjectsInstalled add
        /// their lists, UserWorkToOnly adds User Work To List, and the Disable flags take Works
        /// Order List, Projects List and Multi Start away.
        /// </summary>
        [Theory]
        [InlineData(new string[0], "Home,User Activity,Multi Start,Settings")]
        [InlineData(new[] { "WOPInstalled", "UserWorkToOnly", "ProjectsInstalled" }, "Home,Works Order List,User Work To List,Projects List,User Activity,Multi Start,Settings")]
        [InlineData(new[] { "WOPInstalled", "DisableWorksOrderMode", "ProjectsInstalled", "DisableProjectsMode", "DisableMultiMode" }, "Home,User Activity,Settings")]
        public void HomeMenuShowsTheItemsThePreferencesAllow(string[] flags, string items)
        {
            using var s = Session.Start(withServer: false);
            foreach (var flag in flags)
                Preferences.Set(flag, true);

            var menu = Forms.Invoke(() => new HomeMenuViewModel());

            Assert.Equal(items, string.Join(",", menu.MenuItems.Cast<MainMenuItem>().Select(i => i.Title)));
        }
    }
}
