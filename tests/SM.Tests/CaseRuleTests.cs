/*
 * Checks the rules behind the screens that the view models and coordinators apply: loading the
 * calendar by date range, limits on booked time, the conditions for submitting a departure, and
 * the case menu's arrival icon. The tests resolve view models from the app's Autofac container and
 * insert visits directly into the fixture's repository. That repository is shared by the "App"
 * collection, so records inserted by one test stay visible to the others, and each test uses its
 * own range of IDs. The constructor sets a login only when the singleton app context has none.
 */
using System;
using System.Linq;
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Tools;
using Obbezo.Xam.SM.ViewModels;
using Xunit;

namespace SM.Tests
{
    /// <summary>
    /// The rules the case jobs rest on: which appointments the calendar loads, when booked time and
    /// a departure may be submitted, and when the case menu shows the visit as arrived.
    /// </summary>
    [Collection("App")]
    public class CaseRuleTests
    {
        /// <summary>
        /// The fixture shared by the "App" collection; its repository receives every record these
        /// tests insert.
        /// </summary>
        private readonly AppFixture _fixture;

        public CaseRuleTests(AppFixture fixture)
        {
            _fixture = fixture;
            // Only the first test to run in the collection inserts the login. Later tests find it
            // already held by the singleton context and skip this step.
            if (SMAppContext.Instance.CurrentUserLogin == null)
            {
                var login = new UserLogin { Username = "engineer", UserID = 7 };
                _fixture.Repo.Insert(login);
                SMAppContext.Instance.CurrentUserLogin = login;
            }
        }

        /// <summary>
        /// Builds a work visit whose appointment ID and case ID both equal id, with case number "C"
        /// plus id; for example, 3101 gives case C3101.
        /// </summary>
        private static WorkAppointment Visit(long id, DateTime start, DateTime end) => new WorkAppointment
        {
            ObbezoAppointmentID = id,
            SiSMCaseID = id,
            CaseNumber = "C" + id,
            AppointmentType = AppointmentType.Work,
            BookedStartTime = start,
            BookedEndTime = end
        };

        [Fact]
        public void TheCalendarLoadsWhatStartsOrEndsWithinTheVisibleDaysTheLastOneWhole()
        {
            DateTime first = new DateTime(2031, 3, 1), last = new DateTime(2031, 3, 31);
            // Visit 3101 runs from 15 to 14 hours before the first day, so it lies wholly before
            // the range and is excluded. Visit 3102 starts 2 hours early but ends an hour into the
            // first day, so it is included.
            _fixture.Repo.Insert(Visit(3101, first.AddHours(-15), first.AddHours(-14)), false);
            _fixture.Repo.Insert(Visit(3102, first.AddHours(-2), first.AddHours(1)), false);
            // Visit 3103 starts 15 hours into the last day and is included because the last day
            // counts whole. Visit 3104 starts 33 hours after the last day begins, which falls on
            // the next day, so it is excluded.
            _fixture.Repo.Insert(Visit(3103, last.AddHours(15), last.AddHours(16)), false);
            _fixture.Repo.Insert(Visit(3104, last.AddHours(33), last.AddHours(34)), false);
            // The non-case entry 3105 falls on the tenth day and is loaded. Entry 3106 starts two
            // days after the last day and is not.
            _fixture.Repo.Insert(new NonCaseAppointment { NonCaseAppointmentID = 3105, Subject = "Training", Start = first.AddDays(9), End = first.AddDays(9).AddHours(3) });
            _fixture.Repo.Insert(new NonCaseAppointment { NonCaseAppointmentID = 3106, Subject = "Leave", Start = last.AddDays(2), End = last.AddDays(3) });

            var calendar = AppContainer.Container.Resolve<SfCalendarVM>();
            calendar.LoadData(first, last);

            // Each calendar entry carries its source record in RecurrenceId, which is cast to
            // ISyncfusionAppointment to read the ID.
            Assert.Equal(new long[] { 3102, 3103, 3105 }, calendar.Appointments.Select(a => ((ISyncfusionAppointment)a.RecurrenceId).ID).OrderBy(i => i));
        }

        [Fact]
        public void BookedTimeMustEndAfterItStartsAndLastNoMoreThanADay()
        {
            var nine = DateTime.Today.AddHours(9);
            // StartTime is then fixed at nine, so only the end varies in the loop.
            var booking = AppContainer.Container.Resolve<BookTimeVM.Factory>()(Visit(3201, nine, nine.AddHours(2)), null);
            booking.StartTime = nine;

            // An end equal to the start or an hour before it is refused. Ends eight hours or
            // exactly one day later are allowed, but a day and one minute is refused.
            foreach (var (end, allowed) in new[] { (nine, false), (nine.AddHours(-1), false), (nine.AddHours(8), true), (nine.AddDays(1), true), (nine.AddDays(1).AddMinutes(1), false) })
            {
                booking.EndTime = end;
                Assert.True(booking.CanSubmit == allowed, $"an end at {end:g} is {(allowed ? "refused" : "allowed")}");
            }
            // The loop leaves the end at a day and a minute past the start, so the over-24-hour
            // warning is on.
            Assert.True(booking.WarnForOver24h);
        }

        [Fact]
        public void ADepartureNeedsASignatureASignerAndNoneOrAValidEmail()
        {
            var departure = AppContainer.Container.Resolve<CaseDepartureVM.Factory>()(Visit(3301, DateTime.Today, DateTime.Today));
            // A signer's name alone is not enough; a signature stroke list is also needed.
            departure.DepartureSignedBy = "Jane Smith";
            Assert.False(departure.CanSubmit);
            departure.DepartureSignature = "[{\"mx\":1,\"my\":1,\"lx\":2,\"ly\":2}]";
            Assert.True(departure.CanSubmit);

            // No email at all is accepted, but a malformed one blocks submission, and clearing the
            // signer blocks it again.
            departure.ReportingEmail = "jane.smith@";
            Assert.False(departure.CanSubmit);
            departure.ReportingEmail = "jane.smith@acme.example";
            Assert.True(departure.CanSubmit);
            departure.DepartureSignedBy = "";
            Assert.False(departure.CanSubmit);
        }

        [Fact]
        public void TheCaseMenuShowsArrivalDoneOnlyOnceAnArrivalSignatureIsHeld()
        {
            // Resolves a coordinator on every call and picks the arrival item, so each assertion
            // reflects the visit's current signature.
            SiMenuItem Arrival(WorkAppointment visit) =>
                AppContainer.Container.Resolve<CaseMenuCoordinator>().GetMenuItems(visit).Single(i => i.Title == "Arrival Signature");
            var visit = Visit(3401, DateTime.Today.AddHours(9), DateTime.Today.AddHours(10));
            visit.Case = new CaseModel { SiSMCaseId = 3401, CaseNumber = "C3401" };

            // A null signature and an empty one both leave the icon blank; only a non-empty stroke
            // list shows the check mark.
            Assert.Equal("", Arrival(visit).RightIcon);
            visit.ArrivalSignature = "";
            Assert.Equal("", Arrival(visit).RightIcon);
            visit.ArrivalSignature = "[{\"mx\":1,\"my\":1,\"lx\":2,\"ly\":2}]";
            Assert.Equal(MaterialIcons.Instance.CheckCircle, Arrival(visit).RightIcon);
        }
    }
}
