using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.ViewModels;
using Obbezo.Xam.SM.Views;
using Xamarin.Forms;
using Xunit;

namespace SM.Tests
{
    /// <summary>
    /// The case menu: which of its items may be opened at each stage of a visit, and which page
    /// each item opens.
    /// </summary>
    [Collection("App")]
    public class CaseMenuTests
    {
        private readonly AppFixture _fixture;
        private static long _nextID = 1000;

        public CaseMenuTests(AppFixture fixture)
        {
            _fixture = fixture;
        }

        private WorkAppointment NewVisit()
        {
            long id = ++_nextID;
            var visit = new WorkAppointment
            {
                ObbezoAppointmentID = id,
                SiSMCaseID = id,
                CaseNumber = "C" + id,
                AppointmentType = AppointmentType.Work,
                BookedStartTime = DateTime.Today.AddHours(9),
                BookedEndTime = DateTime.Today.AddHours(11),
                AppQuestionsCompletedDate = DateTime.Today,
                Case = new CaseModel { SiSMCaseId = id, CaseNumber = "C" + id },
                AppointmentTimeBookings = new List<AppointmentTimeBooking>()
            };
            return visit;
        }

        private static void BookTime(WorkAppointment visit)
        {
            visit.AppointmentTimeBookings = new List<AppointmentTimeBooking>
            {
                new AppointmentTimeBooking { ObbezoAppointmentID = visit.ObbezoAppointmentID, StartTime = DateTime.Today.AddHours(9), EndTime = DateTime.Today.AddHours(10) }
            };
        }

        private static SiMenuItem Item(List<SiMenuItem> items, string title) => items.Single(c => c.Title == title);

        [Fact]
        public void DepartureSignatureOpensOnlyOnceTimeIsBookedAndTheWorkIsCompleteOrHasFurtherAction()
        {
            var coordinator = AppContainer.Container.Resolve<CaseMenuCoordinator>();
            var visit = NewVisit();

            visit.IsWorkComplete = true;
            Assert.False(Item(coordinator.GetMenuItems(visit), "Departure Signature").IsEnabled);

            BookTime(visit);
            visit.IsWorkComplete = false;
            Assert.False(Item(coordinator.GetMenuItems(visit), "Departure Signature").IsEnabled);

            visit.FurtherAction = "Return with the part";
            Assert.True(Item(coordinator.GetMenuItems(visit), "Departure Signature").IsEnabled);

            visit.FurtherAction = null;
            visit.IsWorkComplete = true;
            Assert.True(Item(coordinator.GetMenuItems(visit), "Departure Signature").IsEnabled);
        }

        [Fact]
        public void ReturnTravelOpensOnlyAfterTheDepartureSignature()
        {
            var visit = NewVisit();
            _fixture.Repo.Insert(new TravelAppointment
            {
                ObbezoAppointmentID = visit.ObbezoAppointmentID + 500000,
                ParentAppointmentID = visit.ObbezoAppointmentID,
                AppointmentType = AppointmentType.Travel,
                IsOutbound = false
            }, false);
            var coordinator = AppContainer.Container.Resolve<CaseMenuCoordinator>();

            Assert.False(Item(coordinator.GetMenuItems(visit), "Travel (Departure)").IsEnabled);

            visit.DepartureSignature = "[{\"mx\":1,\"my\":1,\"lx\":2,\"ly\":2}]";
            Assert.True(Item(coordinator.GetMenuItems(visit), "Travel (Departure)").IsEnabled);
        }

        [Fact]
        public void AdHocCaseItemsOpenOnlyOnceTheCompanyIsEntered()
        {
            var visit = NewVisit();
            visit.AdHoc = true;
            var coordinator = AppContainer.Container.Resolve<CaseMenuCoordinator>();
            var gated = new[] { "Attachments", "Notes", "Parts" };

            var items = coordinator.GetMenuItems(visit);
            Assert.All(gated, title => Assert.False(Item(items, title).IsEnabled));
            Assert.True(Item(items, "Case Info Entry").IsEnabled);

            visit.CompanyName = "Acme Ltd";
            items = coordinator.GetMenuItems(visit);
            Assert.All(gated, title => Assert.True(Item(items, title).IsEnabled));
        }

        [Fact]
        public async Task EachCaseMenuItemOpensItsOwnPage()
        {
            var login = new UserLogin { Username = "engineer", UserID = 7 };
            _fixture.Repo.Insert(login);
            Obbezo.Xam.SM.Models.Context.SMAppContext.Instance.CurrentUserLogin = login;
            var visit = NewVisit();
            _fixture.Repo.Insert(visit.Case, false);
            _fixture.Repo.Insert(visit, false);
            var menu = AppContainer.Container.Resolve<CaseMenuCoordinator>().GetMenuItems(visit);
            var vm = AppContainer.Container.Resolve<CaseMasterVM.Factory>()(visit, (type, getPage) => Task.CompletedTask);

            var expected = new Dictionary<string, Type>
            {
                { "Contact Info", typeof(CaseContactPage) },
                { "Case Overview", typeof(CaseOverviewPage) },
                { "Arrival Signature", typeof(CaseArrivalPage) },
                { "Attachments", typeof(CaseAttachmentsPage) },
                { "Notes", typeof(TrackingNotesListPage) },
                { "Service items", typeof(CaseEquipmentPage) },
                { "Parts", typeof(CasePartsPage) },
                { "Work Log", typeof(WorkLogPage) },
                { "Book Time", typeof(BookTimePage) },
                { "Departure Signature", typeof(CaseDeparturePage) },
            };
            foreach (var entry in expected)
            {
                var page = await vm.GetPage(Item(menu, entry.Key).MenuType);
                Assert.True(page is NavigationPage, entry.Key + " opened no page");
                Assert.IsType(entry.Value, ((NavigationPage)page).CurrentPage);
            }
        }
    }
}
