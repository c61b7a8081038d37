using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Newtonsoft.Json.Linq;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Xunit;

namespace SM.Models.Tests
{
    public class UnitOfWorkTests
    {
        /// <summary>
        /// UnitOfWork is registered without SingleInstance, so each access resolves a new instance.
        /// </summary>
        private static IUnitOfWork UoW => AppContainer.Container.Resolve<IUnitOfWork>();

        private static List<SyncItem> Queued(SyncItem.SyncType type) =>
            TestApp.Repo.QueryList<SyncItem>(c => c.Type == type, true);

        [Fact]
        public async Task Signatures_time_and_notes_queue_their_request_for_the_case()
        {
            TestApp.Start();
            var repo = TestApp.Repo;
            var myCase = new CaseModel { SiSMCaseId = 501, CaseNumber = "C501" };
            repo.Insert(myCase, false);
            var app = new WorkAppointment { ObbezoAppointmentID = 9001, SiSMCaseID = 501, CaseNumber = "C501", NumberForCase = 2, ArrivalSignature = "[sig]", ArrivalSignedBy = "Ann", Latitude = 51.5, Longitude = -0.1 };
            repo.Insert(app, false);

            await UoW.ArrivalSignature(app, null);
            // After two calls there is still only one queued item: a repeat must not add a second
            // request for the same appointment.
            await UoW.ArrivalSignature(app, null);
            var arrival = Assert.Single(Queued(SyncItem.SyncType.ArrivalSignature));
            Assert.Equal("SMAppAppointments/ArrivalSignature", arrival.Target);
            Assert.Equal(9001, arrival.ForeignID);
            var arrivalBody = JObject.FromObject(arrival.BodyObject);
            Assert.Equal(501, (long)arrivalBody["CaseID"]);
            Assert.Equal("[sig]", (string)arrivalBody["SignatureJson"]);
            Assert.Equal("Ann", (string)arrivalBody["SignedBy"]);
            // The employee ID comes from the signed-in login's UserID (77) set in TestApp.Start.
            Assert.Equal(new long[] { 77 }, arrivalBody["ObbezoEmployeeIDs"].ToObject<long[]>());

            var booking = new AppointmentTimeBooking { MobileID = "m-1", ObbezoAppointmentID = 9001, ObbezoEmployeeIDs = new List<long> { 77 }, StartTime = new DateTime(2026, 3, 2, 9, 15, 42), EndTime = new DateTime(2026, 3, 2, 11, 0, 5) };
            await UoW.BookTime(app, booking);
            var time = Queued(SyncItem.SyncType.TimeBooking).Single(c => c.ForeignID == booking.TimeBookingID);
            Assert.Equal("SMAppAppointments/PostTimeBooking", time.Target);
            var timeBody = JObject.FromObject(time.BodyObject);
            Assert.Equal("m-1", (string)timeBody["MobileID"]);
            Assert.Equal(9001, (long)timeBody["ObbezoAppointmentID"]);
            // The queued start time is cut to the minute: 09:15:42 becomes 09:15:00.
            Assert.Equal(new DateTime(2026, 3, 2, 9, 15, 0), (DateTime)timeBody["ActualStartTime"]);

            var note = new TrackingNote { SiSMCaseID = 501, Case = myCase, Note = "Parts ordered for Friday", ObbezoAppointmentID = 9001, StatusID = 3 };
            await UoW.SubmitTrackingNote(note, null);
            var queuedNote = Queued(SyncItem.SyncType.AddUpdateTrackingNote).Single(c => c.ForeignID == note.TrackingNoteID);
            Assert.Equal("SMAppCases/AddUpdateTrackingNote", queuedNote.Target);
            var noteBody = JObject.FromObject(queuedNote.BodyObject);
            Assert.Equal(501, (long)noteBody["CaseID"]);
            Assert.Equal("Parts ordered for Friday", (string)noteBody["TrackingNote"]);
            Assert.Equal(77, (long)noteBody["EmployeeID"]);
        }

        [Fact]
        public async Task UploadChanges_sends_oldest_first_and_stops_at_the_first_failure()
        {
            // Only "Sync/Two" fails, so the three items show both the send order and where sending
            // stops.
            using (var server = new TestServer((target, body) => target == "Sync/Two" ? (500, "{\"Message\":\"rejected\"}") : (200, "{}")))
            {
                TestApp.Start(server.ApiUrl);
                var repo = TestApp.Repo;
                repo.ClearTable<SyncItem>();
                var t0 = new DateTime(2026, 3, 2, 8, 0, 0);
                // The items are inserted out of time order, so the expected order One (08:00), Two
                // (08:01), Three (08:02) can only come from Time.
                repo.Insert(new SyncItem { Target = "Sync/Three", Time = t0.AddMinutes(2), Type = SyncItem.SyncType.WorkLog, BodyObject = new { n = 3 } }, true);
                repo.Insert(new SyncItem { Target = "Sync/One", Time = t0, Type = SyncItem.SyncType.WorkLog, BodyObject = new { n = 1 } }, true);
                repo.Insert(new SyncItem { Target = "Sync/Two", Time = t0.AddMinutes(1), Type = SyncItem.SyncType.WorkLog, BodyObject = new { n = 2 } }, true);

                // The failure on Two surfaces as an exception, and Three is never sent.
                await Assert.ThrowsAnyAsync<Exception>(() => UoW.UploadChanges());

                var sent = server.Requests.ToList();
                Assert.Equal(new[] { "Sync/One", "Sync/Two" }, sent.Select(c => c.Path));
                Assert.Equal(1, (int)JObject.Parse(sent[0].Body)["n"]);
                // One is removed after it succeeds. Two (failed) and Three (unsent) stay queued.
                // The list is sorted because the query order is not under test.
                Assert.Equal(new[] { "Sync/Three", "Sync/Two" }, repo.QueryList<SyncItem>().Select(c => c.Target).OrderBy(c => c));
            }
        }

        [Fact]
        public async Task UpdateCache_stores_the_download_and_keeps_the_old_data_when_a_step_fails()
        {
            // The handler captures this flag, so setting it later makes only the service-type step
            // of the second download fail.
            var failServiceTypes = false;
            using (var server = new TestServer((target, body) =>
            {
                switch (target)
                {
                    case "SMAppData/GetFullDataForEmployee":
                        return (200, "{\"Cases\":[{\"SiSMCaseId\":700,\"CaseNumber\":\"C700\",\"Attachments\":[]}]," +
                                     "\"WorkAppointments\":[{\"ObbezoAppointmentID\":7001,\"SiSMCaseID\":700,\"CaseNumber\":\"C700\"," +
                                     "\"AppointmentTimeBookings\":[{\"MobileID\":\"b-1\",\"StartTime\":\"2026-03-02T09:00:00\"}]}]," +
                                     "\"CaseSubStatuses\":[{\"SiSMDocumentSubStatusID\":4,\"Name\":\"Awaiting parts\"}]}");
                    case "SMAppData/GetOptions":
                        return (200, "{\"UseStartStopTimeBooking\":\"True\"}");
                    case "SMAppStock/GetWHItems":
                        return (200, "{\"Items\":[{\"StockItemID\":31,\"Code\":\"FUSE-5A\"}],\"Lots\":[{\"WarehouseItemID\":12,\"StockItemID\":31,\"FreeStockQuantity\":6}]}");
                    case "SMAppEquipment/GetServiceTypes":
                        return failServiceTypes ? (500, "{\"Message\":\"down\"}") : (200, "[]");
                    default:
                        return (200, "[]");
                }
            }))
            {
                TestApp.Start(server.ApiUrl);
                var repo = TestApp.Repo;

                var info = await UoW.UpdateCache();

                Assert.True(info.Success);
                Assert.NotNull(repo.SingleOrDefault<CaseModel>(c => c.SiSMCaseId == 700));
                var app = repo.SingleOrDefault<WorkAppointment>(c => c.ObbezoAppointmentID == 7001, true);
                Assert.Equal("b-1", Assert.Single(app.AppointmentTimeBookings).MobileID);
                Assert.Equal("Awaiting parts", repo.SingleOrDefault<CaseSubStatus>(c => c.SiSMDocumentSubStatusID == 4).Name);
                var level = repo.SingleOrDefault<WarehouseItemLevel>(c => c.StockItemID == 31, true);
                Assert.Equal(6, level.FreeStockQuantity);
                // The download carries no warehouse. 5 is the WarehouseID of the login from
                // TestApp.Start.
                Assert.Equal(5, level.WarehouseID);
                Assert.Equal("FUSE-5A", level.StockItem.Code);
                Assert.True(SMAppContext.Instance.GetSettingValue<bool>(AppSettings.UseStartStopTimeBooking));
                Assert.Equal(server.ApiUrl, repo.SingleOrDefault<Setting>(c => c.Key == "LastWebAPIURL").Value);

                failServiceTypes = true;
                // The second download fails at the service types, yet the case and stock level
                // from the first download must still be there.
                await Assert.ThrowsAnyAsync<Exception>(() => UoW.UpdateCache());
                Assert.NotNull(repo.SingleOrDefault<CaseModel>(c => c.SiSMCaseId == 700));
                Assert.NotNull(repo.SingleOrDefault<WarehouseItemLevel>(c => c.StockItemID == 31));
            }
        }
    }

    public class RepositoryTests
    {
        [Fact]
        public void A_transaction_context_writes_only_when_committed()
        {
            TestApp.Start();
            var repo = TestApp.Repo;

            // Disposing without CommitTransaction discards the insert.
            using (var trans = repo.SpawnTransactionContext())
            {
                trans.Insert(new Setting { Key = "rolled-back", Value = "1" }, false);
            }
            Assert.Equal(0, repo.QueryCount<Setting>(c => c.Key == "rolled-back"));

            using (var trans = repo.SpawnTransactionContext())
            {
                trans.Insert(new Setting { Key = "committed", Value = "1" }, false);
                trans.CommitTransaction();
            }
            Assert.Equal(1, repo.QueryCount<Setting>(c => c.Key == "committed"));
        }
    }
}
