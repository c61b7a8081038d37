/*
 * Wires up the app's Autofac container: CreateContainer registers service-to-interface mappings,
 * then the shared AppContext and the view models, and builds the container once. Most services are
 * marked SingleInstance, so every consumer in that container shares one object, while RestService
 * and each view model take Autofac's default lifetime and are created fresh on every resolve. Both
 * registration steps are protected virtual, so a subclass can override either to swap in other
 * types before Build runs.
 */
using Autofac;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Coordinators;
using Obbezo.Xam.SFDC.Models.Infrastructure.Interfaces;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.SQLite;
using Obbezo.Xam.SFDC.Models.Web;
using Obbezo.Xam.SFDC.ViewModels;
using Obbezo.Xam.SFDC.ViewModels.Dashboard;
using Obbezo.Xam.SFDC.ViewModels.Holiday;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Obbezo.Xam.SFDC.ViewModels.Operations;
using Obbezo.Xam.SFDC.ViewModels.Stock;
using System;

namespace Obbezo.Xam.SFDC
{
    public class AppSetup
    {
        /// <summary>
        /// Every call creates a new builder and container, so SingleInstance services are shared
        /// only within the container returned here.
        /// </summary>
        public IContainer CreateContainer()
        {
            var builder = new ContainerBuilder();
            RegisterInterfaces(builder);
            RegisterDependencies(builder);
            return builder.Build();
        }

        protected virtual void RegisterInterfaces(ContainerBuilder cb)
        {
            // No lifetime is given, so each resolve of IWABDataService builds a new RestService.
            cb.RegisterType<RestService>().As<IWABDataService>();
            // SingleInstance means the first resolve creates the object and later resolves in this
            // container get that same one.
            cb.RegisterType<ErrorHandler>().As<IErrorHandler>().SingleInstance();
            cb.RegisterType<BarcodeService>().As<IBarcodeService>().SingleInstance();
            cb.RegisterType<WHM_SQLLiteRepository>().As<IAsyncLocalRepository>().SingleInstance();
            cb.RegisterType<SoundPlayer>().As<ISoundPlayer>().SingleInstance();
        }

        protected virtual void RegisterDependencies(ContainerBuilder cb)
        {
            // AppContext's constructor is private: it is a process singleton, so a resolve hands
            // out the same AppContext.Instance the pages read.
            cb.Register(c => Models.Context.AppContext.Instance);
            // These view models use the default lifetime, so each resolve gives a new instance
            // with its constructor arguments filled from the registrations above.
            cb.RegisterType<SetupConnectionVM>();
            cb.RegisterType<ConnectToAPIVM>();
            cb.RegisterType<LoginCoordinator>();
            cb.RegisterType<SettingsVM>();
            cb.RegisterType<SelectContextVM>();
            cb.RegisterType<PINPageVM>();
            cb.RegisterType<AttendancePageVM>();
            cb.RegisterType<DashboardViewModel>();
            cb.RegisterType<WorksOrderListVM>();
            cb.RegisterType<WorkOrderDetailVM>();
            cb.RegisterType<ViewModels.WorksOrder.InspectionQuestionsVM>();
            cb.RegisterType<ViewModels.WorksOrder.IssueAddComponentVM>();
            cb.RegisterType<UserWorkToListVM>();
            cb.RegisterType<ActiveOperationsListVM>();
            cb.RegisterType<OperationDetailVM>();
            cb.RegisterType<SupplementaryOperationsVM>();
            cb.RegisterType<MachineListVM>();
            cb.RegisterType<OperationNotesListVM>();
            cb.RegisterType<OperationNoteDetailVM>();
            cb.RegisterType<BookQuantityModalVM>();
            cb.RegisterType<MultiStartVM>();
            cb.RegisterType<NonCoformanceVM>();
            cb.RegisterType<JobCostingListVM>();
            cb.RegisterType<JobCostingDetailVM>();
            cb.RegisterType<HolidayVM>();
            cb.RegisterType<SerialRequiredScanVM>();
            cb.RegisterType<ProjectActivityListVM>();
            cb.RegisterType<BluetoothDevicesVM>();
        }
    }
}
