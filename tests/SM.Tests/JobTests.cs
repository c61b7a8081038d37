/*
 * Runs whole user jobs from a fresh app session: logging in, changing options, signing out,
 * downloading the engineer's data and uploading queued changes. Each test checks the screens as
 * well as the records on the test server and in the local repository. BookTime and ServerBookings
 * are shared helpers that the sync tests, here and in other classes, use to queue a booking and
 * read it back from the server. Each test starts its own session, and most log in before acting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Stock;
using WebApi;
using Xamarin.Essentials;
using Xunit;

namespace SM.Tests
{
    /// <summary>
    /// The SM jobs from the app's start, typed as a user would, against the server stand-in.
    /// </summary>
    public class JobTests
    {
        /// <summary>Queues a time booking on an appointment, as the case's time pages do.</summary>
        internal static void BookTime(Session s, long appointmentID, int startHour, int endHour)
        {
            // The appointment is looked up in the downloaded data, so the session must already
            // have logged in.
            var appointment = s.Repo.SingleOrDefault<WorkAppointment>(a => a.ObbezoAppointmentID == appointmentID);
            // A new GUID gives each booking its own mobile ID. Times are whole hours of today, so
            // 9 and 10 give 09:00 to 10:00.
            var booking = new AppointmentTimeBooking
            {
                MobileID = Guid.NewGuid().ToString(),
                ObbezoAppointmentID = appointmentID,
                StartTime = DateTime.Today.AddHours(startHour),
                EndTime = DateTime.Today.AddHours(endHour)
            };
            // Going through the unit of work stores the booking and queues it for sync; nothing
            // reaches the server until an upload.
            s.Run(uow => uow.BookTime(appointment, booking));
        }

        /// <summary>
        /// Reads the bookings the server holds for the appointment; the sync tests use it to see
        /// which bookings were sent.
        /// </summary>
        internal static IEnumerable<JObject> ServerBookings(Session s, long appointmentID) =>
            s.ServerData.Appointment(appointmentID).Objects("AppointmentTimeBookings");

        [Fact]
        public void LogsInWithCompanyCredentialsAndTwoFactorCode()
        {
            using var s = Session.Start();
            Assert.Contains("== Login ==", s.Screen);

            // CheckUrl checks the current server address and fills the company field with the
            // companies found there.
            var screen = s.CheckUrl();
            Assert.Contains("Company: [  (one of: Obbezo Demo Ltd | Obbezo North Ltd)]", screen);
            s.Do("type Company Obbezo Demo Ltd");
            s.Do("type \"User Name\" bob");
            // Typing the password submits the login. This user needs a second factor, so a code
            // dialog appears instead of the appointments.
            screen = s.Do("type Password bob123");
            Assert.Contains("== dialog: Two-Factor Authentication ==", screen);

            screen = s.Do("answer 246810");
            Assert.Contains("== Appointments ==", screen);
            // Only this user's cases are listed: case 5004 shows and 5001 does not.
            Assert.Contains("CASE-5004", screen);
            Assert.DoesNotContain("CASE-5001", screen);
            Assert.Contains("== bob ==", s.Do("menu"));
            // The key kept in secure storage matches the server user's authentication GUID. The
            // stored login holds user 102, company 1 and the server's API URL.
            Assert.Equal(s.Server.Store.Sm.User(1, "bob").AuthenticateGuid, SecureStorage.GetAsync("SecureAuthenticationKey").Result);
            var login = SMAppContext.Instance.CurrentUserLogin;
            Assert.Equal((102, 1, s.Server.ApiUrl), (login.UserID, login.CompanyID, login.WebAPIURL));
        }

        [Fact]
        public void OptionsChangeTheServerUrlAndThePhotoQuality()
        {
            using var s = Session.Start();
            s.LogIn();
            s.Do("menu");
            var screen = s.Do("tap Options");
            Assert.Contains("== Settings ==", screen);
            Assert.Contains("Web URL: [" + s.Server.ApiUrl + "]", screen);
            Assert.Contains("[ Save ] (disabled)", screen);

            // The same server under its virtual directory: the check finds the user's company there.
            var newUrl = s.Server.BaseUrl + "Obbezo.Sage200.WebAPI/api/";
            s.Do("type \"Web URL\" " + newUrl);
            // Save stays disabled until the new address passes the check behind the icon.
            Assert.DoesNotContain("(disabled)", s.Do("tap (icon)"));
            // A typed quality stores "Custom" as the picture quality and 60 as the JPEG
            // compression rate.
            s.Do("type \"Photo Quality\" 60");
            screen = s.Do("tap Save");

            Assert.Contains("Settings Saved Successfully", screen);
            Assert.Contains("== Appointments ==", screen);
            // Saving updates both the current context and the stored login row to the new address.
            Assert.Equal(newUrl, SMAppContext.Instance.CurrentWebAPIURL);
            Assert.Equal(newUrl, s.Repo.QueryList<UserLogin>().Single().WebAPIURL);
            Assert.Equal(("Custom", 60), (Preferences.Get("PictureQuality", ""), Preferences.Get("JpegCompressRate", 0)));
            // Reopening Options afterwards still reaches the settings screen.
            s.Do("menu");
            Assert.Contains("== Settings ==", s.Do("tap Options"));
        }

        [Fact]
        public void LogOutIsRefusedWhileChangesAreQueued()
        {
            using var s = Session.Start();
            s.LogIn();
            // One queued booking is enough to block signing out.
            BookTime(s, 9001, 9, 10);

            s.Do("menu");
            var screen = s.Do("tap Sign Out");
            Assert.Contains("== dialog: Confirm Log Out ==", screen);
            Assert.Contains("You cannot log out with outstanding sync items", screen);
            // OK returns to the menu, which is headed with the user's name.
            Assert.Contains("== alice ==", s.Do("answer OK"));

            // The upload empties the queue, so signing out now only asks for confirmation.
            s.Do("tap Sync");
            s.Do("tap Upload");
            s.Do("menu");
            Assert.Contains("Are you sure you want to log out?", s.Do("tap Sign Out"));
            screen = s.Do("answer Yes");

            // Signing out clears the current login and the local login and appointment tables,
            // while the uploaded booking stays on the server.
            Assert.Contains("== Login ==", screen);
            Assert.Null(SMAppContext.Instance.CurrentUserLogin);
            Assert.Empty(s.Repo.QueryList<UserLogin>());
            Assert.Empty(s.Repo.QueryList<WorkAppointment>());
            Assert.Single(ServerBookings(s, 9001));
        }

        [Fact]
        public void DownloadsTheEngineersData()
        {
            using var s = Session.Start();
            var screen = s.LogIn();
            Assert.Contains("== Appointments ==", screen);
            // The menu's last sync date shows today's day and month.
            Assert.Contains("Last Synced: " + DateTime.Now.ToString("dd/MM"), s.Do("menu"));

            var alice = s.Server.Store.Sm.User(1, "alice");
            var data = s.ServerData;
            // Sorts one key's values from a set of server records so they can be compared with the
            // sorted local IDs regardless of order.
            long[] Ids(IEnumerable<JObject> records, string key) => records.Select(r => r.Long(key)).OrderBy(i => i).ToArray();
            // Each local table is compared with the server records that belong to this user.
            // Appointments are matched through AppointmentsOf, stock by the user's employee ID,
            // and transfers and levels by the user's warehouse.
            Assert.Equal(Ids(data.AppointmentsOf(alice, data.WorkAppointments), "ObbezoAppointmentID"),
                s.Repo.QueryList<WorkAppointment>().Select(a => a.ObbezoAppointmentID).OrderBy(i => i).ToArray());
            Assert.Equal(Ids(data.AppointmentsOf(alice, data.TravelAppointments), "ObbezoAppointmentID"),
                s.Repo.QueryList<TravelAppointment>().Select(a => a.ObbezoAppointmentID).OrderBy(i => i).ToArray());
            Assert.Equal(data.AppointmentsOf(alice, data.NonCaseAppointments).Count(), s.Repo.QueryList<NonCaseAppointment>().Count);
            Assert.Equal(new long[] { 4990, 5001, 5002, 5003 }, s.Repo.QueryList<CaseModel>().Select(c => c.SiSMCaseId).OrderBy(i => i).ToArray());
            Assert.Equal(data.AppointmentQuestions.Count, s.Repo.QueryList<AppointmentQuestion>().Count);
            Assert.Equal(data.EquipmentQuestions.Count, s.Repo.QueryList<EquipmentQuestion>().Count);
            Assert.Equal(Ids(data.AllocatedStock.Where(a => a.Long("SiJcEmpID") == alice.SIJCEMPID), "CaseAllocatedStockID"),
                s.Repo.QueryList<CaseAllocatedStock>().Select(a => (long)a.CaseAllocatedStockID).OrderBy(i => i).ToArray());
            Assert.Equal(Ids(data.StockTransfers.Where(t => t.Long("_ToWarehouseID") == alice.WarehouseID), "StockTransferID"),
                s.Repo.QueryList<StockTransfer>().Select(t => t.StockTransferID).OrderBy(i => i).ToArray());
            Assert.Equal(data.WarehouseLevels.Count(l => l.Long("WarehouseID") == alice.WarehouseID),
                s.Repo.QueryList<WarehouseItemLevel>().Count(l => l.WarehouseID == alice.WarehouseID));
            // Every server option must be stored locally as a Setting with the same key and value.
            foreach (var option in data.Options)
                Assert.Equal(option.Value, s.Repo.SingleOrDefault<Setting>(c => c.Key == option.Key)?.Value);
        }

        [Fact]
        public void SyncUploadsOneOrAllAndDeletesAQueuedChange()
        {
            using var s = Session.Start();
            s.LogIn();
            BookTime(s, 9001, 8, 9);
            BookTime(s, 9002, 10, 11);
            // Appointments 9001 and 9005 share case 5001, and the sync list tells their bookings
            // apart as (1) and (2).
            BookTime(s, 9005, 12, 13);

            s.Do("menu");
            var screen = s.Do("tap Sync");
            Assert.Contains("1. Time Booking - CASE-5001 (1)", screen);
            Assert.Contains("2. Time Booking - CASE-5002 (1)", screen);
            Assert.Contains("3. Time Booking - CASE-5001 (2)", screen);
            Assert.Contains("(hold: Delete | Upload Item)", screen);

            // Uploading item 2 sends only that booking, and the item leaves the list.
            screen = s.Do("tap Upload Item 2");
            Assert.Contains("Data Uploaded Successfully", screen);
            Assert.DoesNotContain("CASE-5002", screen);
            Assert.Single(ServerBookings(s, 9002));

            // Delete asks for confirmation, then drops the first booking unsent, and the remaining
            // one is renumbered 1.
            Assert.Contains("Confirm Sync Item Removal", s.Do("tap Delete 1"));
            screen = s.Do("answer Yes");
            Assert.DoesNotContain("CASE-5001 (1)", screen);
            Assert.Contains("1. Time Booking - CASE-5001 (2)", screen);

            // Upload sends whatever is left and empties the queue, while the deleted booking never
            // reaches the server.
            screen = s.Do("tap Upload");
            Assert.Contains("Data Uploaded Successfully", screen);
            Assert.Contains("No items to display.", screen);
            Assert.Empty(s.Repo.QueryList<SyncItem>());
            Assert.Empty(ServerBookings(s, 9001));
            Assert.Single(ServerBookings(s, 9005));
        }
    }
}
