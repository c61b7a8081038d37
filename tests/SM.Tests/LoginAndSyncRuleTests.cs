/*
 * Checks the failure cases of logging in and uploading: a wrong password or code, an unreachable
 * server, a server with a newer API version, and an upload item the server refuses. Each test
 * starts its own session. The login tests check that nothing is left behind in the local
 * repository, secure storage or the app context.
 */
using System.Linq;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Xamarin.Essentials;
using Xunit;

namespace SM.Tests
{
    /// <summary>
    /// The rules the login and sync jobs rest on: who gets in, what an unreachable server does, the
    /// version notice, and an upload the server refuses half-way.
    /// </summary>
    public class LoginAndSyncRuleTests
    {
        /// <summary>
        /// The rows are a wrong password refused before any code is asked for, a wrong code, and a
        /// cancelled code dialog. A null pin means no code dialog is expected.
        /// </summary>
        [Theory]
        [InlineData("alice", "wrong", null, "Invalid username or password for this company.")]
        [InlineData("bob", "bob123", "111111", "Invalid / Expired code entered")]
        [InlineData("bob", "bob123", "Cancel", "Please enter your 6 digit code")]
        public void AWrongPasswordOrTwoFactorCodeKeepsTheUserOut(string username, string password, string pin, string refusal)
        {
            using var s = Session.Start();
            var screen = s.LogIn(username, password);
            if (pin != null)
                screen = s.Do("answer " + pin);

            Assert.Contains(refusal, screen);
            // The password refusal's button reads "Ok" while the code dialogs use "OK", so the
            // answer depends on which refusal was shown.
            Assert.Contains("== Login ==", s.Do("answer " + (pin == null ? "Ok" : "OK")));
            Assert.Empty(s.Repo.QueryList<WorkAppointment>());
            Assert.Null(SecureStorage.GetAsync("SecureAuthenticationKey").Result);
            // After a restart the app still opens on the login screen, because no login was kept.
            Assert.Contains("== Login ==", s.Restart());
        }

        [Fact]
        public void AnUnreachableServerListsNoCompaniesAndLetsNoOneIn()
        {
            using var s = Session.Start();
            // This address can't be reached, so the company check shows an error and fills no
            // company list.
            var screen = s.CheckUrl("http://127.0.0.1:1/api/");
            Assert.Contains("== dialog: Error ==", screen);
            Assert.DoesNotContain("one of:", s.Do("answer OK"));

            s.CheckUrl();
            s.Do("type Company Obbezo Demo Ltd");
            // The server stops after a company has been chosen, so the password step itself fails
            // to connect.
            s.Server.StopAsync().GetAwaiter().GetResult();
            s.Do("type \"User Name\" alice");
            screen = s.Do("type Password alice123");

            Assert.Contains("A connection with the server could not be established", screen);
            Assert.Contains("== Login ==", s.Do("answer OK"));
            Assert.Null(SMAppContext.Instance.CurrentUserLogin);
        }

        [Fact]
        public void AnotherServerApiVersionIsReportedButTheLoginGoesOn()
        {
            using var s = Session.Start();
            // Setting the server's API version to 2 makes it newer than the app's version 1.
            s.Server.Store.Sm.APIVersion = 2;

            var screen = s.LogIn();
            Assert.Contains("== dialog: Version Mismatch ==", screen);
            Assert.Contains("The App API Version (1) is below the Server API Version (2)", screen);
            // Each dismissal opens the download page; the login checks the version, then the download again.
            screen = s.Do("answer OK");
            Assert.Contains("open https://install.appcenter.ms/orgs/example-org/apps/service-release-18/distribution_groups/api-2", screen);
            Assert.Contains("== dialog: Version Mismatch ==", screen);
            // The second OK lets the login finish, and the appointments load.
            screen = s.Do("answer OK");
            Assert.Contains("== Appointments ==", screen);
            Assert.Contains("CASE-5001", screen);
        }

        [Fact]
        public void AnUploadStopsAtTheFirstRefusedChangeAndKeepsTheRestQueued()
        {
            using var s = Session.Start();
            s.LogIn();
            JobTests.BookTime(s, 9001, 8, 9);
            // The second booking ends at 10 before it starts at 11, so the server refuses it.
            JobTests.BookTime(s, 9002, 11, 10);
            JobTests.BookTime(s, 9005, 12, 13);
            s.Do("menu");
            s.Do("tap Sync");

            var screen = s.Do("tap Upload");
            // The first booking was already sent when the refusal came. The upload stops there, so
            // the second and third stay queued and the third is never tried.
            Assert.Contains("must be after the start time", screen);
            screen = s.Do("answer OK");

            // The sent booking leaves the list, and the two that remain are renumbered 1 and 2.
            Assert.DoesNotContain("CASE-5001 (1)", screen);
            Assert.Contains("1. Time Booking - CASE-5002 (1)", screen);
            Assert.Contains("2. Time Booking - CASE-5001 (2)", screen);
            Assert.Equal(2, s.Repo.QueryList<SyncItem>().Count);
            Assert.Single(JobTests.ServerBookings(s, 9001));
            Assert.Empty(JobTests.ServerBookings(s, 9002));
            Assert.Empty(JobTests.ServerBookings(s, 9005));
        }
    }
}
