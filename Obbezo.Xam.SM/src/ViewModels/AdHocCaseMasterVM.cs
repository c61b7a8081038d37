/*
 * Builds the case menu for an ad-hoc appointment. It overrides only the step that loads the menu
 * items and leaves the rest to AbstractCaseMasterVM. A CaseMenuCoordinator, taken from the
 * application container on the first load, builds the items from the appointment.
 */
namespace Obbezo.Xam.SM.ViewModels
{
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Base;
using Models;
using Models.Coordinators;
using Models.Interfaces;
using Models.Objects;
using Models.Objects.Infrastructure;
using Models.Objects.Interfaces;

public class AdHocCaseMasterVM : AbstractCaseMasterVM
{
    public delegate AdHocCaseMasterVM Factory(CaseAppointment app, NavigationHandler NavigateMethod);

    #region Fields

    CaseMenuCoordinator CaseMenuCoordinator;

    #endregion

    #region Constructor

    public AdHocCaseMasterVM(
                        IUnitOfWork uow,
                        ILocalRepository repo,
                        IErrorHandler errorHandler,
                        IActivityUICoordinator activityUICoordinator,
                        CaseAppointment app,
                        NavigationHandler NavigateMethod) : base(uow, repo, errorHandler, activityUICoordinator, app, NavigateMethod)
    {
    }

    protected override Task<IEnumerable<SiMenuItem>> LoadDataInternal()
    {
        // Resolved on the first call, not passed to the constructor, and kept in the field so
        // later loads reuse it.
        if(CaseMenuCoordinator == null)
            CaseMenuCoordinator = AppContainer.Container.Resolve<CaseMenuCoordinator>();

        // The items are built synchronously, and Task.FromResult wraps them to match the
        // override's asynchronous signature.
        return Task.FromResult<IEnumerable<SiMenuItem>>(CaseMenuCoordinator.GetMenuItems(Appointment));
    }

    #endregion
}
}
