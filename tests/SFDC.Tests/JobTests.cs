/*
 * Runs the connection, company choice, PIN login, settings and fire list from the app's first
 * page, typing and tapping as a user would and reading back the screen, the Preferences the app
 * writes and AppContext.Instance.CurrentWebAPILogin. Session.Connect is the shared first step, and
 * its alert is answered OK before the next one. Pages that no menu opens are set as MainPage
 * through Forms.Invoke, so the change runs on the UI thread. A PIN login ends in the licence
 * check, which fails against this server, so those tests end at a licence dialog.
 */
using System.Linq;
using Obbezo.Xam.SFDC.Views;
using Xamarin.Essentials;
using Xunit;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;
using Forms = ConsolePlatform.Forms;

namespace SFDC.Tests
{
    /// <summary>
    /// The SFDC jobs from the app's start, typed as a user would, against the server stand-in.
    /// </summary>
    public class JobTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ConnectsToTheWebApiTypedOrScanned(bool scan)
        {
            using var s = Session.Start();
            Assert.Contains("== ConnectToAPIPage ==", s.Screen);

            // The QR path opens the scan page; answering it with the URL puts that URL in the
            // field, shown in square brackets.
            if (scan)
            {
                Assert.Contains("LoginQRScanPage", s.Do("tap SCAN QR CODE"));
                Assert.Contains("[" + s.Server.ApiUrl + "]", s.Do("answer " + s.Server.ApiUrl));
            }
            else
                s.Do("type URL " + s.Server.ApiUrl);
            // CONNECT probes the URL before anything is kept; RuleTests checks the answers that
            // count as unreachable.
            var screen = s.Do("tap CONNECT");

            // The server answered the probe, so the URL is kept and the company is asked for.
            Assert.Contains("== Settings ==", screen);
            Assert.Contains("(one of: Obbezo Demo Ltd | Obbezo North Ltd)", screen);
            Assert.Equal(s.Server.ApiUrl, AppContext.Instance.CurrentWebAPILogin);
        }

        [Fact]
        public void SetsUpTheConnectionAndChoosesTheCompany()
        {
            using var s = Session.Start();
            // Nothing in the app opens the set-up page; it is shown as a phone head would.
            Forms.Invoke(() => s.App.MainPage = new SetupConnection());
            var server = new System.Uri(s.Server.BaseUrl).Authority;

            s.Do("type \"Server Name/IP\" " + server);
            Assert.Contains("(one of: Obbezo Demo Ltd | Obbezo North Ltd)", s.Do("tap CONNECT"));
            s.Do("type \"Select Company\" Obbezo North Ltd");
            var screen = s.Do("tap SAVE");

            Assert.Contains("== PINPage ==", screen);
            // Obbezo North Ltd, the second company offered, is kept as CompanyID 2.
            Assert.Equal(2, Preferences.Get("CompanyID", 0));
            Assert.Equal("http://" + server + "/Obbezo.Sage200.WebAPI/api/", AppContext.Instance.CurrentWebAPILogin);
        }

        [Fact]
        public void PicksASavedLoginContext()
        {
            using var s = Session.Start();
            s.Connect();
            s.Do("answer OK");
            // PIN 1234 is Dave Miller; his login is kept before the licence check fails, so the
            // context list has him to offer.
            s.Until("License Issue", s.TypePin("1234"));
            s.Do("answer OK");

            // Nothing in the app opens the context list; it is shown as a phone head would.
            Forms.Invoke(() => s.App.MainPage = new SelectContext());
            var screen = s.Screen;
            Assert.Contains("Dave Miller", screen);

            // Picking the first context brings back its company and URL and runs the licence check
            // again.
            Assert.Contains("Licensing Error", s.Do("pick 1"));
            Assert.Contains("== PINPage ==", s.Do("answer OK"));
            Assert.Equal(1, Preferences.Get("CompanyID", 0));
            Assert.Equal(s.Server.ApiUrl, AppContext.Instance.CurrentWebAPILogin);
        }

        [Fact]
        public void SettingsKeepTheDefaultsAndResetTheLink()
        {
            using var s = Session.Start();
            s.Connect();
            s.Do("answer OK");

            // The settings page offers the company's locations and live projects.
            var screen = s.Do("tap Settings");
            Assert.Contains("(one of: Main Factory | Goods In | Paint Shop)", screen);
            Assert.Contains("(one of: P-1001 | P-1002)", screen);
            s.Do("type \"Default Location\" Goods In");
            s.Do("type \"Default Leaving Reason\" Lunch break");
            s.Do("tap Instant Clock In");
            s.Do("type \"Select Project\" P-1002");
            // Choosing a project reloads the project items offered for it.
            Assert.Contains("(one of: LAB-INST)", s.Screen);
            s.Do("type \"Select Project Item\" LAB-INST");
            // SAVE goes on to the PIN page, whose licence check shows its error; the preferences
            // are already written by then.
            Assert.Contains("Licensing Error", s.Do("tap SAVE"));
            s.Do("answer OK");

            // Names typed are stored as IDs: Goods In as 2, Lunch break as 2, P-1002 as 7002,
            // while the project item is kept by its code.
            Assert.Equal(2, Preferences.Get("DefaultLocation", 0));
            Assert.Equal(2, Preferences.Get("DefaultReason", 0));
            Assert.True(Preferences.Get("Instantlogin", false));
            Assert.Equal(7002, Preferences.Get("SelectedProjectID", 0));
            Assert.Equal("LAB-INST", Preferences.Get("SelectedProjectItem", ""));
            // WAPTAURL is not typed on this page, so it is filled from the server.
            Assert.Equal("https://wap.example/TA/HolidayRequest.aspx", Preferences.Get("WAPTAURL", ""));

            s.Do("tap Settings");
            s.Do("tap Reset Web API Link");
            // Resetting empties the URL and sets CompanyID back to 0, returning to the connect
            // page.
            screen = s.Do("answer Yes");
            Assert.Contains("== ConnectToAPIPage ==", screen);
            Assert.Equal("", AppContext.Instance.CurrentWebAPILogin);
            Assert.Equal(0, Preferences.Get("CompanyID", 0));
        }

        [Fact]
        public void PinLoginRefusesAWrongPinAndEndsInTheLicenceCheck()
        {
            using var s = Session.Start();
            s.Connect();
            s.Do("answer OK");

            // 9999 matches no PIN, so no login is kept.
            Assert.Contains("User PIN Invalid", s.Until("User PIN Invalid", s.TypePin("9999")));
            Assert.Null(AppContext.Instance.CurrentUserLogin);
            // Scanned as a login QR code, the PIN logs in as typed.
            Assert.Contains("Emma Shaw is not enabled", s.Until("License Issue", s.Do("scan qr 0427")));
            s.Do("answer OK");

            // A PIN with a leading zero is found, and the server's licences refuse the user.
            var screen = s.Until("License Issue", s.TypePin("0427"));
            Assert.Contains("== dialog: License Issue ==", screen);
            Assert.Contains("Emma Shaw is not enabled for Shop floor and T&A is not available", screen);
            Assert.Contains("== PINPage ==", s.Do("answer OK"));
            // The login of user 4 is kept even though the licences refuse it, and SFDCLicensed is
            // written false.
            Assert.Equal(4, AppContext.Instance.CurrentUserLogin.ID);
            Assert.False(Preferences.Get("SFDCLicensed", true));
        }

        [Fact]
        public void FireListShowsWhoIsOnSite()
        {
            using var s = Session.Start();
            s.Connect();
            s.Do("answer OK");

            var screen = s.Do("tap Fire List");
            var onSite = s.Server.Store.Sfdc.Company(1).GetFireList();
            // The two on site are the users with open clock-ins; Frank Lowe has none until he
            // clocks in.
            Assert.Equal(2, onSite.Count);
            Assert.Contains("Dave Miller | 07:52", screen);
            Assert.Contains("Emma Shaw | 08:15", screen);
            Assert.DoesNotContain("Frank Lowe", screen);

            // Close takes the popup away.
            Assert.DoesNotContain("== popup ==", s.Do("tap Close"));
        }
    }
}
