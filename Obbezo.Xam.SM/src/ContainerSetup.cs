/*
 * Builds an Autofac container that maps service interfaces to concrete types and registers
 * coordinators and view models under their own class types, then returns the built container.
 * CreateContainer passes one builder first to RegisterInterfaces and then to RegisterDependencies.
 * Both are virtual, so a subclass can replace or extend either set. IsDesign must be set before
 * CreateContainer is called, because it decides whether the local repository is registered at all.
 */
using Autofac;
using Obbezo.Xam.SM.Classses;
using Obbezo.Xam.SM.Helpers;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.UoW;
using Obbezo.Xam.SM.UICoordinators;
using Obbezo.Xam.SM.ViewModels;
using Obbezo.Xam.SM.ViewModels.Case;
using Obbezo.Xam.SM.ViewModels.Infrastructure;
using Obbezo.Xam.SM.ViewModels.Stock;
using Obbezo.Xam.SM.ViewModels.Sync;

namespace Obbezo.Xam.SM
{
    public class ContainerSetup
    {
        /// <summary>
        /// When true, ILocalRepository is left unregistered here, so Autofac throws on resolving
        /// anything that needs it unless a subclass registers one.
        /// </summary>
        public bool IsDesign { get; set; } = false;

        public ContainerSetup()
        {

        }

        public IContainer CreateContainer()
        {
            //Containerbuilder is specific to Autofac, this is where things
            //get wired together
            var builder = new ContainerBuilder();

            RegisterInterfaces(builder);
            // In Autofac the last registration of a service wins by default, so a
            // RegisterDependencies override that maps a service already mapped in
            // RegisterInterfaces takes precedence.
            RegisterDependencies(builder);

            //return the built container, we don't want this to change once we are 
            //running so Build() returns an immutable container.
            return builder.Build();
        }

        protected virtual void RegisterInterfaces(ContainerBuilder cb)
        {
            // Registrations without SingleInstance get Autofac's default instance-per-dependency
            // lifetime, so every resolution of these services creates a new object.
            cb.RegisterType<UnitOfWork>().As<IUnitOfWork>();
            cb.RegisterType<ErrorHandler>().As<IErrorHandler>();
            cb.RegisterType<ActivityUICoordinator>().As<IActivityUICoordinator>();
            // One player is shared by every consumer for the container's lifetime.
            cb.RegisterType<SoundPlayer>().As<ISoundPlayer>().SingleInstance();
            cb.RegisterType<FileRequiredCoordinator>().As<Interfaces.IFileRequiredCoordinator>();
            cb.RegisterType<ImageRequiredCoordinator>().As<Interfaces.IImageRequiredCoordinator>();
            cb.RegisterType<StockCoordinator>().As<IStockCoordinator>();

            if (!IsDesign)
            {
                // A single repository instance is shared across the app, and it is skipped
                // entirely in design mode.
                cb.RegisterType<SM_SQLLiteRepository>().As<ILocalRepository>().SingleInstance();
            }
        }

        protected virtual void RegisterDependencies(ContainerBuilder cb)
        {
            // LoginCoordinator is one shared instance, while every type registered below gets a
            // new object per resolution.
            cb.RegisterType<LoginCoordinator>().SingleInstance();
            // These types are registered only as themselves, so consumers must request the
            // concrete class rather than an interface.
            cb.RegisterType<CaseMenuCoordinator>();
            cb.RegisterType<CaseArrivalVM>();
            cb.RegisterType<CaseDepartureVM>();
            cb.RegisterType<CaseOverviewVM>();
            cb.RegisterType<CaseContactVM>();
            cb.RegisterType<CaseMasterVM>();
            cb.RegisterType<HomeViewModel>();
            cb.RegisterType<AppointmentsViewModel>();
            cb.RegisterType<LoginVM>();
            cb.RegisterType<SettingsVM>();
            cb.RegisterType<SyncPageVM>();
            cb.RegisterType<MainMenuViewModel>();
            cb.RegisterType<CaseAttachmentsVM>();
            cb.RegisterType<AttachmentDetailVM>();
            cb.RegisterType<CaseEquipmentVM>();
            cb.RegisterType<EquipmentReportVM>();
            cb.RegisterType<EquipmentDetailsVM>();
            cb.RegisterType<EquipmentReportsListVM>();
            cb.RegisterType<EquipmentHistoryVM>();
            cb.RegisterType<EquipmentWorkflowCompletionVM>();
            cb.RegisterType<EquipmentHistoryDetailVM>();
            cb.RegisterType<CustomerEquipmentVM>();
            cb.RegisterType<BookTimeVM>();
            cb.RegisterType<StockListVM>();
            cb.RegisterType<StockSearchVM>();
            cb.RegisterType<StockTransfersVM>();
            cb.RegisterType<StockTransferItemsVM>();
            cb.RegisterType<TrackingNotesListVM>();
            cb.RegisterType<TrackingNoteVM>();
            cb.RegisterType<WorkLogVM>();
            cb.RegisterType<AllocatedStockVM>();
            cb.RegisterType<UsedStockVM>();
            cb.RegisterType<StockQuantitySelectionVM>();
            cb.RegisterType<SerialSelectionVM>();
            cb.RegisterType<AppointmentQuestionsVM>();
            cb.RegisterType<AdHocCaseMasterVM>();
            cb.RegisterType<AdHocBasicEntryVM>();
            cb.RegisterType<TrackTimeVM>();
            cb.RegisterType<WarehouseListVM>();
            cb.RegisterType<SfCalendarVM>();
            cb.RegisterType<FoundStockVM>();
            cb.RegisterType<AllocationsVM>();
            cb.RegisterType<AddTraceableItemVM>();
            cb.RegisterType<CaseTrackingStatusListVM>();
            cb.RegisterType<CaseSubStatusListVM>();
            cb.RegisterType<TimeBookingListVM>();
        }
    }
}
