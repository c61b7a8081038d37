/*
 * Drives the time and attendance page through a Session: each test logs in by PIN, opens
 * attendance, acts by console commands and then checks both the screen text and the clock-in
 * records of company 1 in the server's store. OpenClockIn is the shared lookup of a user's
 * still-open clock-in, so a test can tell whether clocking in wrote a record or clocking out
 * closed one. Preferences that stand for the device's settings and licence state are set after
 * login and before the page is opened.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using WebApi;
using Xamarin.Essentials;
using Xunit;

namespace SFDC.Tests
{
    /// <summary>
    /// Time and attendance behind the licence check and the rules they rest on.
    /// </summary>
    public class AttendanceJobTests
    {
        /// <summary>
        /// Finds the user's clock-in whose _End is null; SingleOrDefault gives null when there is
        /// none and throws if two are open for that user, so a second open clock-in fails the test
        /// here.
        /// </summary>
        private static JObject OpenClockIn(Session s, string userID) =>
            s.Server.Store.Sfdc.Company(1).ClockIns.SingleOrDefault(c => c.Str("_UserID") == userID && c.Date("_End") == null);

        [Fact]
        public void ClocksInAtALocationAndOpensTheDashboard()
        {
            using var s = Session.Start();
            // PIN 5678 belongs to the user whose ID is "5", which is why OpenClockIn is asked for
            // "5" and Frank Lowe appears on the screen and the fire list.
            s.LogIn("5678");

            var screen = s.OpenAttendance();
            Assert.Contains("Frank Lowe", screen);
            Assert.Contains("[ Settings ]", screen);
            Assert.Contains("(one of: Main Factory | Goods In | Paint Shop)", screen);
            // The location is typed by its name, while the clock-in record is expected to hold its
            // ID, 2.
            s.Do("type Location Goods In");
            screen = s.Do("tap CLOCK IN");

            Assert.Contains("== Dashboard ==", screen);
            Assert.Equal(2, OpenClockIn(s, "5").Long("_LocationID"));
            // The fire list is read from the store, not the screen, so this proves the clock-in
            // reached the server.
            Assert.Contains("Frank Lowe", s.Server.Store.Sfdc.Company(1).GetFireList().ToString());
        }

        /// <summary>
        /// "manual" and "instant" log in with PIN 1234, whose open clock-in 501 is already in the
        /// store; "previous day" adds clock-in 599 for user "5", started at 08:00 yesterday and
        /// never ended, and logs in with that user's PIN.
        /// </summary>
        [Theory]
        [InlineData("manual")]
        [InlineData("instant")]
        [InlineData("previous day")]
        public void ClocksOut(string how)
        {
            using var s = Session.Start();
            var clockIns = s.Server.Store.Sfdc.Company(1).ClockIns;
            if (how == "previous day")
                clockIns.Add(new JObject { ["ciid"] = 599, ["_UserID"] = "5", ["sd"] = DateTime.Today.AddDays(-1).AddHours(8), ["_End"] = null, ["_LocationID"] = 3 });
            s.LogIn(how == "previous day" ? "5678" : "1234");
            // The device's default project, booked against the time clocked.
            Preferences.Set("SelectedProjectID", 7001);
            Preferences.Set("SelectedProjectItemID", 8001);
            if (how == "instant")
            {
                // The device's settings: clock out at once with the default reason.
                Preferences.Set("Instantlogout", true);
                Preferences.Set("DefaultReason", 3);
            }

            var screen = s.OpenAttendance();
            if (how == "manual")
            {
                // Clock-in 501 started today at 07:52, shown as dd/MM/yyyy then HH:mm:ss.
                Assert.Contains("Last Clock In: " + DateTime.Today.ToString("dd/MM/yyyy") + " 07:52:00", screen);
                Assert.Contains("Location: Main Factory", screen);
                // Tapping a leaving reason is the clock-out itself; Lunch break is expected to be
                // stored as _ReasonID "2".
                screen = s.Do("tap Lunch break");
            }

            else if (how == "instant")
                screen = s.Until("Licensing Error", screen);

            // 501 is the stored clock-in of PIN 1234's user, 599 the one added above for the
            // previous day.
            var clockIn = clockIns.Single(c => c.Long("ciid") == (how == "previous day" ? 599 : 501));
            if (how == "previous day")
            {
                // Closed at the end of its own day with the automatic reason; clocking in follows.
                Assert.Contains("[ CLOCK IN ]", screen);
                // Today at 00:00 less one minute is 23:59 of the day the clock-in started, not the
                // time the page was opened.
                Assert.Equal(DateTime.Today.AddMinutes(-1), clockIn.Date("_End"));
                Assert.Equal("9", clockIn.Str("_ReasonID"));
            }
            else
            {
                // Back to the PIN page, whose own licence check speaks first.
                Assert.Contains("Licensing Error", screen);
                Assert.NotNull(clockIn.Date("_End"));
                // "manual" stores the reason tapped and "instant" the DefaultReason preference of
                // 3; both book the time to SelectedProjectID 7001.
                Assert.Equal(how == "manual" ? "2" : "3", clockIn.Str("_ReasonID"));
                Assert.Equal(7001, clockIn.Long("_ProjectID"));
            }
        }

        /// <summary>
        /// The holiday form is a web page whose URL carries the WAPTALocation preference and the
        /// PIN typed at login: with Leeds and 1234 it ends in
        /// Location=Leeds&amp;SubmitConfirm=0&amp;LoginID=1234.
        /// </summary>
        [Fact]
        public void HolidayPageOpensTheRequestFormOfTheUser()
        {
            using var s = Session.Start();
            s.LogIn("1234");
            Preferences.Set("WAPTALocation", "Leeds");
            s.OpenAttendance();

            var screen = s.Do("tap HOLIDAY REQUEST");
            Assert.Contains("== Holiday ==", screen);
            Assert.Contains("web page: https://wap.example/TA/HolidayRequest.aspx?Location=Leeds&SubmitConfirm=0&LoginID=1234", screen);
            Assert.Contains("Licensing Error", s.Do("tap (toolbar icon)"));
        }

        [Fact]
        public void ClockInIsRefusedWhenTAIsDisabled()
        {
            using var s = Session.Start();
            // The setting is changed in the company's settings before login; locations are still
            // offered and only the CLOCK IN tap is refused.
            s.Server.Store.Sfdc.Company(1).Settings["DisableTA"] = "True";
            s.LogIn("5678");
            s.OpenAttendance();
            s.Do("type Location Goods In");

            var screen = s.Do("tap CLOCK IN");
            Assert.Contains("TA is disabled, either the license has expired or TA is not enabled in settings", screen);
            // A refused clock-in writes no record.
            Assert.Null(OpenClockIn(s, "5"));
        }

        [Fact]
        public void ClockOutWaitsForTheUsersActiveOperations()
        {
            using var s = Session.Start();
            // PIN 0427 is user "4", whose running operation WO-1001 OP20 is listed on the
            // attendance page.
            s.LogIn("0427");
            var screen = s.OpenAttendance();
            Assert.Contains("WO-1001 | Assembly - OP20 - Assemble", screen);

            // A leaving reason is refused while an operation runs; OK leads to the operations list
            // and the clock-in stays open.
            Assert.Contains("You have active operations. Please complete them before clock out", s.Do("tap End of shift"));
            Assert.Contains("== Active Operations ==", s.Do("answer OK"));
            Assert.NotNull(OpenClockIn(s, "4"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheDashboardIsReachedOnlyWithShopFloor(bool licensed)
        {
            using var s = Session.Start();
            s.LogIn("5678");
            // SFDCLicensed decides where a successful clock-in goes: the dashboard when true, the
            // licence error otherwise.
            Preferences.Set("SFDCLicensed", licensed);
            s.OpenAttendance();
            s.Do("type Location Main Factory");

            var screen = s.Do("tap CLOCK IN");
            Assert.Contains(licensed ? "== Dashboard ==" : "Licensing Error", screen);
            s.Do("answer OK");
            // With both licence-string flags set, the DASHBOARD button on the reopened page
            // follows SFDCLicensed alone.
            Preferences.Set("TALicenseStringEnabled", true);
            Preferences.Set("SFDCLicenseStringEnabled", true);
            Assert.Equal(licensed, s.OpenAttendance().Contains("[ DASHBOARD ]"));
        }
    }
}
