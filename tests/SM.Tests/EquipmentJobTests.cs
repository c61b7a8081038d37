/*
 * Runs the service item screens from a fresh app session using the shared session helpers, then
 * uploads and reads the test server's stored records to see what arrived. One test fills in a
 * workflow report whose answers reveal a dependent step. One adds a question list report with a
 * compressed photo, one reads the equipment's earlier visits, and one adds and removes equipment
 * on a case. Each test starts its own session.
 */
using System;
using System.IO;
using System.Linq;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using WebApi;
using Xunit;
using static SM.Tests.CaseRecordJobTests;

namespace SM.Tests
{
    /// <summary>
    /// The service items of a visit — equipment reports (workflow and question list), the
    /// equipment's history, adding and removing equipment — from the app's start against the
    /// server stand-in.
    /// </summary>
    public class EquipmentJobTests
    {
        [Fact]
        public void FillsInAWorkflowReportWhoseAnswersShowItsConditionalStepsAndSendsIt()
        {
            using var s = Session.Start();
            OpenCase(s, "Air conditioning not cooling");
            Assert.Contains("1. Air conditioning unit | Daikin | FTXM35", s.Do("tap Service items"));
            Assert.Contains("tabs: [Details] | Equipment Report | History", s.Do("pick 1"));
            var screen = s.Do("tap Equipment Report");
            Assert.Contains("1. Isolate the unit at the local switch before opening it.", screen);
            // The grid step shows one cell per column, each with its own answer, and both start as
            // Good.
            Assert.Contains("3. Filters | < Filter condition Good > | < Filter condition Good >", screen);

            // A number outside the question's limits is refused; one past its warning shows the step
            // that depends on it.
            s.Do("pick 2");
            // 50 is above the question's upper limit of 40, so OK is refused and the limit is
            // shown.
            s.Do("type Answer 50");
            Assert.Contains("Above acceptable input range! (40)", s.Do("tap OK"));
            s.Do("answer OK");
            // 25 passes the limits but trips the warning, so the answer carries its warning text
            // and the dependent step appears as 3. The grid step therefore moves down to 4 later.
            s.Do("type Answer 25");
            screen = s.Do("tap OK");
            Assert.Contains("2. < Refrigerant pressure 25 Pressure is high. >", screen);
            Assert.Contains("3. The pressure is outside the normal range: look for leaks before recharging.", screen);
            // Only the first grid cell is changed to Replace; the second keeps Good.
            s.Do("tap Filter condition Good");
            s.Do("answer Replace");
            // The fifth step is answered Yes, and it uploads as question 402.
            s.Do("pick 5");
            s.Do("answer Yes");
            // With this report saved, no item on the list still needs reporting.
            Assert.Contains("No items require reporting.", s.Do("tap Save"));

            // Reopened, the report keeps each grid cell's own answer.
            s.Do("tap Hide Reported Equipment");
            s.Do("pick 1");
            Assert.Contains("4. Filters | < Filter condition Replace > | < Filter condition Good >", s.Do("tap Equipment Report"));
            s.Do("back");

            // The Upload helper from CaseRecordJobTests sends the queue. The report is then read
            // from the server's link between the case and the equipment.
            Assert.Contains("Data Uploaded Successfully", Upload(s));
            var report = s.ServerData.CaseEquipmentLink(5002, 7003).Objects("EquipmentQuestionResponses").Single();
            // One tuple compares the report's workflow and appointment IDs together with its rs
            // and pc fields as stored.
            Assert.Equal((601L, 9002L, 2L, false), (report.Long("wfid"), report.Long("aid"), report.Long("rs"), report.Bool("pc")));
            var answers = report.Objects("QAs").Select(a => (a.Long("QuestionID"), a.LongOrNull("WorkflowGridItemID"), a.Str("Answer"))).ToList();
            // Grid answers carry a WorkflowGridItemID for each cell, so the two Filters answers
            // share question 405 but differ by cell. Plain questions have none, and the grid cells
            // come first.
            Assert.Equal(new (long, long?, string)[] { (405, 60141, "Replace"), (405, 60142, "Good"), (404, null, "25"), (402, null, "Yes") }, answers);
        }

        [Fact]
        public void ListsTheReportsOfAnItemAndAddsAQuestionListReportWithAPhoto()
        {
            using var s = Session.Start();
            // The File helper puts the photo into the session and returns the value the photo
            // picker is answered with.
            var photo = File(s, "certificate.png", Photo);
            // This case belongs to a second user in a second company, whose equipment uses
            // question list reports.
            OpenCase(s, "Lift inspection", "carol", "carol123", "Obbezo North Ltd");
            s.Do("tap Service items");
            Assert.Contains("tabs: [Details] | Reports", s.Do("pick 1"));
            Assert.Contains("No reports for this equipment.", s.Do("tap Reports"));

            // With no report yet, the icon starts a question list in which every question is
            // unanswered.
            Assert.Contains("1. < Safety gear tested? Tap to Answer >", s.Do("tap (icon)"));
            s.Do("pick 1");
            s.Do("answer Yes");
            s.Do("pick 2");
            s.Do("answer Pick Photo");
            s.Do("answer " + photo);
            s.Do("pick 3");
            s.Do("type Answer Certificate renewed");
            s.Do("tap OK");
            var screen = s.Do("tap Save");
            Assert.Contains("-- This Appointment --", screen);
            Assert.Contains("| Success", screen);

            Assert.Contains("Data Uploaded Successfully", Upload(s));
            // This company's records are read from company 2 in the server store itself.
            var report = s.Server.Store.Sm.Company(2).CaseEquipmentLink(6001, 7101).Objects("EquipmentQuestionResponses").Single();
            var answers = report.Objects("QAs").ToDictionary(a => a.Long("QuestionID"));
            Assert.Equal(("Yes", "Certificate renewed"), (answers[501].Str("Answer"), answers[503].Str("Answer")));
            // The uploaded file, decoded from base64, equals the compressed JPEG the app wrote to
            // its data folder, not the PNG that was picked.
            Assert.Equal(System.IO.File.ReadAllBytes(Path.Combine(s.DataFolder, "certificate_compressed.jpg")), Convert.FromBase64String(answers[502].Str("_AnswerFile")));
        }

        [Fact]
        public void ShowsTheEquipmentsEarlierVisitsWithTheirParts()
        {
            using var s = Session.Start();
            OpenCase(s, "Annual boiler service");
            s.Do("tap Service items");
            s.Do("tap Boiler");
            var screen = s.Do("tap History");
            // The history counts visits and cases, and lists the one earlier visit, dated three
            // weeks back at 09:00.
            Assert.Contains("1 Visits over 1 Cases", screen);
            Assert.Contains("-- Case CASE-4990 --", screen);
            Assert.Contains("1. " + DateTime.Today.AddDays(-21).ToString("dd/MM/yy") + " 09:00 | Alice Turner | Annual service; boiler filter replaced.", screen);

            // Picking the visit opens its details, including the part lines recorded on it.
            screen = s.Do("pick 1");
            Assert.Contains("== Visit Details ==", screen);
            Assert.Contains("1. 1.0 | FLT-100 | Boiler filter", screen);
        }

        [Fact]
        public void AddsTheCustomersEquipmentToTheCaseAndRemovesAnItem()
        {
            using var s = Session.Start();
            OpenCase(s, "Annual boiler service");
            s.Do("tap Service items");
            s.Do("tap (icon)");
            s.Do("type Search... fan");
            // Search Online sends the typed text to the server, and only items matching it come
            // back.
            var screen = s.Do("tap Search Online");
            Assert.Contains("1. Extractor fan | Vent-Axia | Lo-Carbon", screen);
            Assert.DoesNotContain("Boiler", screen);
            Assert.Contains("Would you like to add this equipment to the case?", s.Do("pick 1"));
            screen = s.Do("answer Yes");
            Assert.Contains("== Service Items ==", screen);
            Assert.Contains("Extractor fan | Vent-Axia", screen);

            s.Do("tap Water heater");
            Assert.Contains("Are you sure you want to remove this equipment item from the case?", s.Do("tap Remove from Case"));
            screen = s.Do("answer Yes");
            Assert.DoesNotContain("Water heater", screen);
            // Adding one item and removing another each queue a change, two in all.
            Assert.Equal(2, s.Repo.QueryList<SyncItem>().Count);

            Assert.Contains("Data Uploaded Successfully", Upload(s));
            // After the upload the server holds the new link and no longer holds the removed one.
            Assert.NotNull(s.ServerData.CaseEquipmentLink(5001, 7005));
            Assert.Null(s.ServerData.CaseEquipmentLink(5001, 7002));
        }
    }
}
