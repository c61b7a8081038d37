/*
 * Supplies the menu items for a case appointment's master view. The shared loading flow lives in
 * the base class, and this subclass supplies its items through LoadDataInternal.
 */
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Models.Context;
using Autofac;

namespace Obbezo.Xam.SM.ViewModels
{
    public class CaseMasterVM : AbstractCaseMasterVM
    {
        public new delegate CaseMasterVM Factory(CaseAppointment app, NavigationHandler NavigateMethod);
        #region Properties

        private List<SiMenuItem> WorkAppointmentListItems;
        CaseMenuCoordinator CaseMenuCoordinator;

        #endregion

        #region Constructor
        public CaseMasterVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, IActivityUICoordinator activityUICoordinator, CaseAppointment app, NavigationHandler NavigateMethod)
            : base(uow, repo, errorHandler, activityUICoordinator, app, NavigateMethod)

        {

        }
        #endregion

        /// <summary>
        /// The menu coordinator is resolved from the container on the first call and reused
        /// afterwards.
        /// </summary>
        protected async override Task<IEnumerable<SiMenuItem>> LoadDataInternal()
        {
            if (CaseMenuCoordinator == null)
            {
                CaseMenuCoordinator = AppContainer.Container.Resolve<CaseMenuCoordinator>();
            }
            // Child records are loaded onto the appointment before the coordinator builds the menu
            // from it.
            LocalRepo.PopulateChildren(Appointment);
            return CaseMenuCoordinator.GetMenuItems(Appointment);
        }
    }
}
