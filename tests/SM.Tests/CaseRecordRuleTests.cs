/*
 * Drives the visit record screens through the shared session helpers to see what happens when
 * required answers are missing. The appointment question, equipment report and work log screens
 * each warn before saving. Each test then reads the local repository to see what was stored and
 * whether anything was queued for upload. Each test opens its own session and case through
 * OpenCase.
 */
using System.Linq;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Xunit;
using static SM.Tests.CaseRecordJobTests;

namespace SM.Tests
{
    /// <summary>
    /// What the question, report and work log screens check before they save and queue a visit's
    /// records.
    /// </summary>
    public class CaseRecordRuleTests
    {
        [Fact]
        public void AppointmentAnswersWithMandatoryQuestionsUnansweredAreKeptOnTheDeviceButNotSent()
        {
            using var s = Session.Start();
            OpenCase(s, "Annual boiler service");
            s.Do("tap Appointment Questions");
            s.Do("pick 3");
            s.Do("type Answer Gate code 1234");
            s.Do("tap OK");

            // Question 3 has an answer but question 2 is still blank and mandatory, so Save asks
            // for confirmation instead of saving straight away.
            Assert.Contains("Mandatory questions are incomplete, would you like to continue?", s.Do("tap Save"));
            // Answering No returns to the question screen, and the next line shows that no
            // responses were written.
            Assert.Contains("== Appointment Questions ==", s.Do("answer No"));
            Assert.Empty(s.Repo.QueryList<AppointmentQuestionResponse>());

            s.Do("pick 2");
            s.Do("type Answer 3");
            s.Do("tap OK");
            s.Do("tap Save");
            // Even with a second answer in, Save asks again. Yes then keeps the typed answers on
            // the device, leaves the completed date unset and queues nothing, which is what the
            // test name means by not sent.
            Assert.Contains("== Overview ==", s.Do("answer Yes"));
            Assert.Equal("Gate code 1234", s.Repo.QueryList<AppointmentQuestionResponse>().Single(r => r.AppointmentQuestionID == 303).Answer);
            Assert.Null(s.Repo.SingleOrDefault<WorkAppointment>(a => a.ObbezoAppointmentID == 9001).AppQuestionsCompletedDate);
            Assert.Empty(s.Repo.QueryList<SyncItem>());
        }

        [Fact]
        public void AnEquipmentReportWithRequiredAnswersMissingIsSavedIncompleteAndNotSent()
        {
            using var s = Session.Start();
            OpenCase(s, "Lift inspection", "carol", "carol123", "Obbezo North Ltd");
            s.Do("tap Service items");
            s.Do("pick 1");
            s.Do("tap Reports");
            // The icon starts a new report, and its header counts the required questions still
            // empty: two here.
            Assert.Contains("2 Required Fields Empty", s.Do("tap (icon)"));
            s.Do("pick 3");
            s.Do("type Answer Not inspected yet");
            s.Do("tap OK");

            // Saving with required answers missing warns that the report stays on the device.
            Assert.Contains("The report will not be sent back to the office until all required questions are complete.", s.Do("tap Save"));
            var screen = s.Do("answer Yes");
            Assert.Contains("-- This Appointment --", screen);
            Assert.Contains("Incomplete", screen);
            // After Yes the saved report is flagged PartiallyCompleted, and the empty sync queue
            // shows it was not sent.
            Assert.True(s.Repo.QueryList<EquipmentQuestionResponse>().Single().PartiallyCompleted);
            Assert.Empty(s.Repo.QueryList<SyncItem>());
        }

        [Fact]
        public void TheWorkLogRefusesCompleteWorkWhileMandatoryEquipmentAnswersAreMissingAndAsksBeforeSavingNeither()
        {
            using var s = Session.Start();
            OpenCase(s, "Air conditioning not cooling");
            s.Do("tap Work Log");

            // Switching Work Complete on is blocked while mandatory equipment answers are missing.
            // The dialog lists the outstanding item, and after OK the switch is back off.
            var screen = s.Do("tap workCompleteSwitch");
            Assert.Contains("== dialog: Outstanding Work Items ==", screen);
            Assert.Contains("- Mandatory Equipment Questions missing", screen);
            Assert.Contains("[ ] workCompleteSwitch", s.Do("answer OK"));

            s.Do("type \"Work Done\" Checked the refrigerant pressure");
            // With only Work Done typed, neither Work Complete nor Further Action is set, so Save
            // asks first. No leaves the work log unsubmitted.
            Assert.Contains("Work Complete and Further Action have both not been set - do you want to continue saving?", s.Do("tap Save"));
            Assert.Contains("== Work Log ==", s.Do("answer No"));
            Assert.False(s.Repo.SingleOrDefault<WorkAppointment>(a => a.ObbezoAppointmentID == 9002).IsWorkLogSubmitted);

            s.Do("type \"Further Action\" Return with a condenser fan motor");
            // Once Further Action has text, Save goes through without asking, and the appointment
            // holds a submitted log that is not marked complete.
            Assert.Contains("== Overview ==", s.Do("tap Save"));
            var appointment = s.Repo.SingleOrDefault<WorkAppointment>(a => a.ObbezoAppointmentID == 9002);
            Assert.Equal((true, false, "Return with a condenser fan motor"), (appointment.IsWorkLogSubmitted, appointment.IsWorkComplete, appointment.FurtherAction));
        }
    }
}
