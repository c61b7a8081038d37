/*
 * Tests the service-management app's appointment and case pages through a session that starts the
 * app, logs in and is driven by taps, typed fields, menu picks and dialog answers, checking the
 * rendered screen text. Changes made on the device are checked on the server only after an upload
 * from the sync page. Helpers here move between pages and read the server's copy of an
 * appointment. Calls, mail, maps, location and release checks are observed through console output
 * and environment variables, which each test redirects or sets and then restores in a finally
 * block. Dates are built from today, so the expected headings and times follow the day the tests
 * run.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using WebApi;
using Xunit;

namespace SM.Tests
{
    /// <summary>
    /// The SM jobs on appointments and cases, from the app's start, typed as a user would, against
    /// the server stand-in.
    /// </summary>
    public class CaseJobTests
    {
        /// <summary>
        /// Offset 0 is today, 1 tomorrow and -1 yesterday. The format gives the short day and month
        /// names and the day without a leading zero, matching the list's day headings.
        /// </summary>
        private static string Day(int offset) => DateTime.Today.AddDays(offset).ToString("ddd MMM d yyyy");

        /// <summary>Logs in as alice and opens today's visit to CASE-5001 (appointment 9001) from the list.</summary>
        private static string OpenTodaysVisit(Session s)
        {
            // Logging in with no arguments uses the default user, whose list holds the visit.
            s.LogIn();
            return OpenVisit(s);
        }

        /// <summary>
        /// The list row's label uses a date format different from the day headings ("dd", with a
        /// leading zero), followed by the time and the case number.
        /// </summary>
        private static string OpenVisit(Session s) => s.Do("tap " + DateTime.Today.ToString("ddd dd MMM yyyy") + " | 09:00 | CASE-5001");

        private static string MenuItem(Session s, string title)
        {
            s.Do("menu");
            return s.Do("tap " + title);
        }

        /// <summary>From a case page: home, then the sync page's Upload.</summary>
        private static string Upload(Session s)
        {
            // The case menu has no Sync entry, so the helper returns Home first and opens Sync
            // from the main menu.
            MenuItem(s, "Home");
            s.Do("menu");
            s.Do("tap Sync");
            return s.Do("tap Upload");
        }

        /// <summary>Asserts the screen shows the text, and shows the whole screen when it does not.</summary>
        internal static void Shows(string text, string screen)
        {
            // A null screen also fails, and the exception message carries the whole screen to show
            // what was there instead.
            if (screen == null || !screen.Contains(text))
                throw new Xunit.Sdk.XunitException("'" + text + "' is not on the screen:\n" + screen);
        }

        /// <summary>
        /// This reads the server's record of the appointment, which is how tests see what an upload
        /// delivered.
        /// </summary>
        private static JObject ServerVisit(Session s, long appointmentID) => s.ServerData.Appointment(appointmentID);

        [Fact]
        public void AppointmentsAreGroupedByDaySearchedAndFilteredOnPastAndComplete()
        {
            using var s = Session.Start();
            var screen = s.LogIn();
            Shows("-- " + Day(0) + " --", screen);
            // Today's heading comes before the 09:00 visit, which comes before tomorrow's heading,
            // so appointments sit under their own day in order.
            Assert.True(screen.IndexOf("-- " + Day(0) + " --") < screen.IndexOf("09:00 | CASE-5001"));
            Assert.True(screen.IndexOf("09:00 | CASE-5001") < screen.IndexOf("-- " + Day(1) + " --"));
            Shows("Team training", screen);
            // CASE-5003 is hidden at first, with both Hide Past and Hide Complete on.
            Assert.DoesNotContain("CASE-5003", screen);

            screen = s.Do("type Search... bright");
            Shows("CASE-5002", screen);
            Assert.DoesNotContain("CASE-5001", screen);

            // An empty search clears the filter before the toggles are tried.
            s.Do("type Search... ");
            screen = s.Do("tap Hide Past");
            Shows("[ ] Hide Past", screen);
            // With Hide Past off, CASE-5003 is still hidden, so Hide Complete alone holds it back;
            // it shows under yesterday's heading once both are off.
            Assert.DoesNotContain("CASE-5003", screen);
            screen = s.Do("tap Hide Complete");
            Shows("-- " + Day(-1) + " --", screen);
            Shows("CASE-5003", screen);
            Shows("Van MOT", screen);
        }

        [Fact]
        public void CalendarListsTheMonthAndOpensTheTappedAppointment()
        {
            using var s = Session.Start();
            s.LogIn();
            var screen = s.Do("tap Calendar");
            Shows("09:00 - 11:00 | CASE-5001 (1) Acme Offices Ltd", screen);
            Shows("month: " + DateTime.Today.ToString("MMMM yyyy"), screen);
            Shows("08:30 - 09:00 | CASE-5001 (1)", screen);
            // This is true when 21 days ago falls in the previous month. On the 10th it does and
            // CASE-4990 is expected after going back; on the 25th it is the 4th of this month, so
            // the month heading is checked instead.
            var lastMonth = DateTime.Today.AddDays(-21).Month != DateTime.Today.Month;
            if (lastMonth)
                Assert.DoesNotContain("CASE-4990", screen);

            // A month back, then on again, as a swipe does: each month loads its own appointments.
            s.Do("tap < month");
            // When there is no CASE-4990 to show, the wait is for the previous month's heading
            // instead.
            screen = s.Until(lastMonth ? "09:00 - 11:00 | CASE-4990 (1) Acme Offices Ltd" : "month: " + DateTime.Today.AddMonths(-1).ToString("MMMM yyyy"));
            Shows("month: " + DateTime.Today.AddMonths(-1).ToString("MMMM yyyy"), screen);
            if (lastMonth)
                Assert.DoesNotContain("CASE-5001", screen);
            s.Do("tap month >");
            // Coming forward reloads this month, so the wait is for today's visit to reappear.
            Shows("month: " + DateTime.Today.ToString("MMMM yyyy"), s.Until("09:00 - 11:00 | CASE-5001 (1) Acme Offices Ltd"));
            screen = s.Do("tap 09:00 - 11:00 | CASE-5001");
            Shows("== Overview ==", screen);
            Shows("Work Briefing | Service the boiler", screen);
            // Once an appointment is open, the menu is headed by its case number.
            Shows("== CASE-5001 ==", s.Do("menu"));
        }

        [Fact]
        public void TheCaseMenuReachesEachPageAndKeepsDepartureClosedUntilTheWorkIsDone()
        {
            using var s = Session.Start();
            Shows("== Overview ==", OpenTodaysVisit(s));
            // Each pair is a case menu entry and the heading of the page it opens; Parts, for
            // example, opens Allocated.
            var pages = new[]
            {
                ("Contact Info", "Contact"), ("Case Overview", "Overview"), ("Arrival Signature", "Arrival Signature"),
                ("Track Time", "Time Bookings"), ("Appointment Questions", "Appointment Questions"), ("Attachments", "Attachments"),
                ("Notes", "Notes"), ("Service items", "Service Items"), ("Parts", "Allocated"), ("Work Log", "Work Log"),
            };
            foreach (var (item, title) in pages)
                Shows("== " + title + " ==", MenuItem(s, item));

            // Departure Signature and Travel (Departure) leave the case menu open while the work
            // is not done.
            Shows("== CASE-5001 ==", MenuItem(s, "Departure Signature"));
            Shows("== CASE-5001 ==", s.Do("tap Travel (Departure)"));
            Shows("== Appointments ==", s.Do("tap Home"));
            // A second case is opened by its text to check that backing out of a service item
            // returns to the Service Items list.
            s.Do("tap Air conditioning not cooling");
            MenuItem(s, "Service items");
            s.Do("pick 1");
            Shows("== Service Items ==", s.Do("back"));
        }

        [Fact]
        public void AnAdHocCaseIsEnteredAndCreatedOnTheServerBySync()
        {
            using var s = Session.Start();
            s.LogIn();
            // The list's icon opens the ad-hoc case form, whose Submit stays disabled until the
            // fields are filled.
            var screen = s.Do("tap (icon)");
            Shows("== Ad-Hoc Case Info ==", screen);
            Shows("[ Submit ] (disabled)", screen);
            s.Do("type Company Riverside Cafe");
            s.Do("type Postcode LS2 7EE");
            s.Do("type \"Contact Name\" Sam Lee");
            s.Do("type \"Contact Email\" sam@riverside.example");
            s.Do("type \"Reason for Visit\" Fridge not cooling");
            screen = s.Do("tap Submit");
            // After submit, the form shows its fields read-only.
            Shows("Company: [Riverside Cafe] (read only)", screen);
            Shows("Riverside Cafe", s.Do("menu"));
            // The new case is listed under today.
            Shows("Riverside Cafe | " + DateTime.Today.ToString("ddd dd MMM yyyy"), s.Do("tap Home"));

            s.Do("menu");
            s.Do("tap Sync");
            Shows("Data Uploaded Successfully", s.Do("tap Upload"));
            // The server knows the case only after the upload, and finds it by company name.
            var created = s.ServerData.Cases.Single(c => c.Str("CRMCompany") == "Riverside Cafe");
            Assert.Equal(("Sam Lee", "LS2 7EE", "Fridge not cooling"), (created.Str("ContactName"), created.Str("LocationPostCode"), created.Str("Description")));
            // The upload also creates an ad-hoc appointment linked to the new case's ID.
            Assert.Contains(s.ServerData.WorkAppointments, a => a.Long("SiSMCaseID") == created.Long("SiSMCaseId") && a.Bool("AdHoc"));
        }

        [Fact]
        public void CaseContactCallsEmailsAndShowsTheWayToThePostcodesPosition()
        {
            using var s = Session.Start();
            // Each line of this file maps a postcode to a position as
            // "postcode;latitude,longitude". At first only another postcode is listed, so the
            // site's location cannot be found.
            var positions = Path.Combine(s.DataFolder, "positions.txt");
            File.WriteAllText(positions, "YO1 7HH;53.9590,-1.0815\n");
            OpenTodaysVisit(s);
            var screen = MenuItem(s, "Contact Info");
            Shows("Jane Smith", screen);
            Shows("0113 496 0001", screen);
            Shows("jane.smith@acme.example", screen);
            Shows("Plant room, basement / Acme Offices / 12 High Street / Leeds / West Yorkshire / LS1 4AB", screen);
            Shows("the location could not be determined", screen);

            var stdout = Console.Out;
            var printed = new StringWriter();
            // The site's postcode is added only after the page has shown no location, so the later
            // lookups find it.
            File.AppendAllText(positions, "LS1 4AB;53.7997,-1.5492\n");
            try
            {
                // Calls, mail and directions are written to the console instead of opening
                // anything, so the output is captured and Console.Out is restored in finally.
                Console.SetOut(printed);
                s.Do("tap (icon)");
                s.Do("tap (icon 2)");
                s.Do("tap (icon 3)");
            }
            finally
            {
                Console.SetOut(stdout);
            }
            // The number is dialled without its spaces.
            Shows("would call 01134960001", printed.ToString());
            Shows("would write to jane.smith@acme.example", printed.ToString());
            Shows("at 53.7997,-1.5492", printed.ToString());

            MenuItem(s, "Case Overview");
            // Reopening the page after another one shows the map pin at the found position.
            Shows("map pin: Acme Offices Ltd (LS1 4AB) at 53.7997,-1.5492", MenuItem(s, "Contact Info"));
        }

        [Fact]
        public void CaseOverviewShowsTheCaseAndTheVisit()
        {
            using var s = Session.Start();
            var screen = OpenTodaysVisit(s);
            Shows("1. Summary | Annual boiler service", screen);
            Shows("Planned Start Time | " + DateTime.Today.ToString("dd/MM/yy") + " 09:00", screen);
            Shows("Customer Order Number | PO-88121", screen);
            Shows("Work Briefing | Service the boiler and the water heater", screen);
            Shows("Site access | Key from reception", screen);
            Shows("Priority band | B", screen);
        }

        [Fact]
        public void ArrivalIsSignedByTheCustomerAndSentBySync()
        {
            using var s = Session.Start();
            // OBBEZO_LOCATION supplies the device position, and it is cleared in finally so other
            // tests see no location.
            Environment.SetEnvironmentVariable("OBBEZO_LOCATION", "53.7997,-1.5492");
            try
            {
                OpenTodaysVisit(s);
                var screen = MenuItem(s, "Arrival Signature");
                Shows("I confirm that the engineer has arrived on site.", screen);
                s.Do("type signature Jane Smith");
                // A signature alone leaves Submit disabled until the name is typed.
                Shows("[ Submit ] (disabled)", s.Screen);
                s.Do("type Name Jane Smith");
                screen = s.Do("tap Submit");
                // Submitting the arrival moves on to the appointment questions.
                Shows("== Appointment Questions ==", screen);

                Shows("Data Uploaded Successfully", Upload(s));
                var visit = ServerVisit(s, 9001);
                Assert.Equal("Jane Smith", visit.Str("ArrivalSignedBy"));
                // The signature reaches the server as a non-empty JSON array held in a string.
                Assert.NotEmpty(JArray.Parse(visit.Str("ArrivalSignature")));
                // The position from OBBEZO_LOCATION is compared to four decimal places.
                Assert.Equal(53.7997, (double)visit["Latitude"], 4);
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBBEZO_LOCATION", null);
            }
        }

        [Fact]
        public void ArrivalWithoutSignatureIsConfirmedWhereTheCompanyAsksForNone()
        {
            using var s = Session.Start();
            // This user's company needs no arrival signature, so the page only asks for
            // confirmation.
            s.LogIn("carol", "carol123", "Obbezo North Ltd");
            s.Do("tap NCASE-6001");
            var screen = MenuItem(s, "Arrival Signature");
            Shows("== Arrival Confirmation ==", screen);
            Assert.DoesNotContain("signature:", screen);
            Shows("== Attachments ==", s.Do("tap Confirm Arrival"));

            Shows("Data Uploaded Successfully", Upload(s));
            // Confirming arrival stores the arrival time on appointment 9201 of company 2.
            Assert.NotNull(s.Server.Store.Sm.Company(2).Appointment(9201).Date("_ArrivalTime"));
        }

        [Fact]
        public void TrackTimeStartsAndEndsABookingListedOnTheTimeBookings()
        {
            using var s = Session.Start();
            OpenTodaysVisit(s);
            var screen = MenuItem(s, "Track Time");
            Shows("No items to display.", screen);
            Shows("== Track Time ==", s.Do("tap (icon)"));
            s.Do("tap (icon)");

            screen = MenuItem(s, "Track Time");
            Shows("-- Active --", screen);
            // While a booking is active, the page shows no (icon 2) control.
            Assert.DoesNotContain("(icon 2)", screen);
            Shows("Data Uploaded Successfully", Upload(s));
            // The uploaded booking started today and has no end yet.
            var booking = JobTests.ServerBookings(s, 9001).Single();
            Assert.Equal(DateTime.Today, booking.Date("StartTime")?.Date);
            Assert.Null(booking.Date("EndTime"));

            MenuItem(s, "Appointments");
            OpenVisit(s);
            MenuItem(s, "Track Time");
            // Pick 1 opens the active booking, and (icon 2) ends it.
            s.Do("pick 1");
            s.Do("tap (icon 2)");
            screen = MenuItem(s, "Track Time");
            Shows("-- Complete --", screen);
            // The device's own store now has exactly one ended booking for the visit.
            Assert.Single(s.Repo.QueryList<AppointmentTimeBooking>(b => b.ObbezoAppointmentID == 9001 && b.EndTime != null));
        }

        [Fact]
        public void BookTimeTakesTheTimesOnSiteAndSyncsThem()
        {
            using var s = Session.Start();
            s.LogIn("carol", "carol123", "Obbezo North Ltd");
            s.Do("tap NCASE-6001");
            var screen = MenuItem(s, "Book Time");
            Shows("Arrived On-Site At", screen);
            s.Do("type \"Arrived On-Site At time\" 09:00");
            screen = s.Do("type \"Left Site At time\" 10:30");
            // 09:00 to 10:30 gives 1h 30m on site.
            Shows("1h 30m", screen);
            Shows("== Overview ==", s.Do("tap Submit"));

            Shows("Data Uploaded Successfully", Upload(s));
            var booking = s.Server.Store.Sm.Company(2).Appointment(9201).Objects("AppointmentTimeBookings").Single();
            // The times are stored on today's date, at 9 and 10.5 hours.
            Assert.Equal((DateTime.Today.AddHours(9), DateTime.Today.AddHours(10.5)), (booking.Date("StartTime"), booking.Date("EndTime")));
        }

        [Fact]
        public void DepartureIsSignedWithASubStatusAndOpensTheReturnTravel()
        {
            using var s = Session.Start();
            // The visit's time is booked, its questions answered and its work logged complete.
            var visit = ServerVisit(s, 9001);
            visit["AppQuestionsCompletedDate"] = DateTime.Now;
            visit["WorkDescription"] = "Serviced the boiler and the water heater.";
            visit["IsWorkComplete"] = true;
            visit.Array("AppointmentTimeBookings").Add(new JObject
            {
                ["TimeBookingID"] = 90, ["MobileID"] = "booked-9001", ["ObbezoAppointmentID"] = 9001, ["ObbezoEmployeeIDs"] = new JArray(101),
                ["StartTime"] = DateTime.Today.AddHours(9), ["EndTime"] = DateTime.Today.AddHours(10)
            });
            OpenTodaysVisit(s);

            var screen = MenuItem(s, "Departure Signature");
            // Replace turns the row into the screen's two-line form, label above an indented
            // value.
            Shows("Work Done | Serviced the boiler and the water heater.".Replace(" | ", "\n  "), screen);
            Assert.DoesNotContain("Further Action", screen);
            // With N/A as the further action, the sub-status page follows.
            Shows("== Case Sub Status Selection ==", s.Do("tap N/A"));
            Shows("[ Return visit required ]", s.Do("tap Return visit required"));
            screen = s.Do("tap Sign");
            Shows("Customer Email: [jane.smith@acme.example]", screen);
            s.Do("type \"Customer Name\" Jane Smith");
            Shows("[ Submit ] (disabled)", s.Screen);
            s.Do("type signature Jane Smith");
            Shows("== Overview ==", s.Do("tap Submit"));
            // After departure, the Travel (Departure) page shows a planned start of 11:00 today.
            Shows("Planned Start Time | " + DateTime.Today.ToString("dd/MM/yy") + " 11:00", MenuItem(s, "Travel (Departure)"));
            Shows("Data Uploaded Successfully", Upload(s));
            var server = ServerVisit(s, 9001);
            Assert.Equal(("Jane Smith", "jane.smith@acme.example"), (server.Str("DepartureSignedBy"), server.Str("ReportingEmail")));
            // Choosing Return visit required stores sub-status 22 on the case.
            Assert.Equal(22, s.ServerData.Case(5001).Long("SiSMDocumentSubStatusID"));
        }

        [Fact]
        public void TravelIsTrackedOnItsOwnMenuAndLeadsToItsWorkAppointment()
        {
            using var s = Session.Start();
            s.LogIn();
            // The 08:30 to 09:00 row is the travel appointment to the same case.
            var screen = s.Do("tap 08:30 - 09:00 | CASE-5001");
            Shows("Planned Start Time | " + DateTime.Today.ToString("dd/MM/yy") + " 08:30", screen);
            screen = s.Do("menu");
            // The travel menu has only these five entries, with no signature or work pages.
            Shows("1. Contact Info\n  2. Case Overview\n  3. Track Time\n  4. Work Appointment\n  5. Home", screen);
            s.Do("tap Track Time");
            Shows("Time Recording: Time started", s.Do("tap (icon 2)"));

            // The work appointment is reached from the travel menu.
            screen = MenuItem(s, "Work Appointment");
            Shows("Work Briefing | Service the boiler", screen);
            Shows("Travel To Site", s.Do("menu"));
            s.Do("menu");
            Shows("Data Uploaded Successfully", Upload(s));
            // The travel booking on appointment 9101 stays open after moving to the work
            // appointment.
            var booking = ServerVisit(s, 9101).Objects("AppointmentTimeBookings").Single();
            Assert.Null(booking.Date("EndTime"));
        }

        /// <summary>
        /// After finishing the work, Break and End Day go back to the appointment list, while
        /// Cancel leaves the main menu open.
        /// </summary>
        [Theory]
        [InlineData("Break", "== Appointments ==", "Break", true)]
        [InlineData("End Day", "== Appointments ==", "No Active Job", false)]
        [InlineData("Cancel", "== alice ==", "No Active Job", false)]
        public void TheCurrentActivityIsShownOpenedAndEndedForABreakOrTheEndOfTheDay(string next, string page, string shown, bool fromCase)
        {
            using var s = Session.Start();
            OpenTodaysVisit(s);
            MenuItem(s, "Track Time");
            s.Do("tap (icon 2)");
            MenuItem(s, "Home");
            var screen = s.Do("menu");
            // The main menu shows the running work and its case.
            Shows("Work\n  Case CASE-5001", screen);
            // Icon 3 reopens the running case.
            Shows("Work Briefing | Service the boiler", s.Do("tap (icon 3)"));

            MenuItem(s, "Home");
            // Tapping another case first shows the current activity is still CASE-5001.
            if (fromCase)
                s.Do("tap 13:00 | CASE-5002");
            Shows("Case CASE-5001", s.Do("menu"));
            Shows("Have you finished your current work?", s.Do("tap (icon 4)"));
            // No keeps the work running and offers nothing next.
            Assert.DoesNotContain("(Break)", s.Do("answer No"));
            // Answering No leaves the booking without an end.
            Assert.Null(s.Repo.SingleOrDefault<AppointmentTimeBooking>(b => b.ObbezoAppointmentID == 9001).EndTime);
            s.Do("tap (icon 4)");
            Shows("(Continue (Appointments)) (Break) (End Day)", s.Do("answer Yes"));
            screen = s.Do("answer " + next);
            Shows(page, screen);
            // Cancel leaves the main menu open.
            Shows(shown, next == "Cancel" ? screen : s.Do("menu"));
            // Every choice, Cancel included, ends the booking.
            Assert.NotNull(s.Repo.SingleOrDefault<AppointmentTimeBooking>(b => b.ObbezoAppointmentID == 9001).EndTime);
        }

        [Fact]
        public void AReleaseFoundIsOfferedOnTheMenuAndOpened()
        {
            using var s = Session.Start();
            var stdout = Console.Out;
            var opened = new StringWriter();
            // OBBEZO_RELEASE holds a version and a link to offer; it is cleared in finally.
            Environment.SetEnvironmentVariable("OBBEZO_RELEASE", "1.1.0 https://example.org/releases/1.1.0");
            try
            {
                s.LogIn();
                var screen = s.Do("menu");
                Shows("[ Update Available ]", screen);
                // Console output is captured only around the tap, so what is collected is the link
                // being opened.
                Console.SetOut(opened);
                s.Do("tap Update Available");
            }
            finally
            {
                Console.SetOut(stdout);
                Environment.SetEnvironmentVariable("OBBEZO_RELEASE", null);
            }
            Shows("open https://example.org/releases/1.1.0", opened.ToString());
        }

        [Fact]
        public void TheEngineersLocationIsLoggedWhenTrackingStartsAndAtEachBooking()
        {
            using var s = Session.Start();
            Environment.SetEnvironmentVariable("OBBEZO_LOCATION", "53.7997,-1.5492");
            try
            {
                OpenTodaysVisit(s);
                // Opening the visit logs exactly one location, for employee 101 at the given
                // position.
                var logged = s.ServerData.EmployeeLocations.Single();
                Assert.Equal((101L, 53.7997, -1.5492), (logged.Long("EmployeeID"), (double)logged["Latitude"], (double)logged["Longitude"]));
                MenuItem(s, "Track Time");
                s.Do("tap (icon 2)");
                // Starting time tracking logs a second location.
                Assert.Equal(2, s.ServerData.EmployeeLocations.Count);
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBBEZO_LOCATION", null);
            }
        }

        [Fact]
        public void ErrorsCapturedOfflineAreReportedWhenTheNetworkReturns()
        {
            using var s = Session.Start();
            s.LogIn();
            // A booking from 8 to 9 gives the upload something to send.
            JobTests.BookTime(s, 9001, 8, 9);
            s.Do("menu");
            s.Do("tap Sync");
            var reports = new StringWriter();
            var stderr = Console.Error;
            try
            {
                // With the network off, the failed upload is captured as one error in the device
                // store.
                s.Do("network off");
                Shows("You are not currently connected to a network.", s.Do("tap Upload"));
                s.Do("answer OK");
                Assert.Single(s.Repo.QueryList<CapturedError>());

                Console.SetError(reports);
                // Turning the network back on reports the captured errors to standard error and
                // removes them.
                s.Do("network on");
            }
            finally
            {
                Console.SetError(stderr);
                // Connectivity is reset to Internet in finally, so a failure mid-test does not
                // leave other tests offline.
                Xamarin.Essentials.Connectivity.Change(Xamarin.Essentials.NetworkAccess.Internet);
            }
            Assert.Empty(s.Repo.QueryList<CapturedError>());
            Shows("[Crashes] Exception: You are not currently connected to a network. Please reconnect. (user alice) Company=1, User=alice", reports.ToString());
        }
    }
}
