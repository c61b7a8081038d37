/*
 * Holds one past appointment of an equipment item for a detail page, exposing the appointment and
 * its used parts as bindable properties.
 */
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure.Responses;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;

namespace Obbezo.Xam.SM.ViewModels
{
    public class EquipmentHistoryDetailVM : NavigationVM
    {
        public delegate EquipmentHistoryDetailVM Factory(AppointmentHistory appHist);

		private AppointmentHistory _AppHistory;
		public AppointmentHistory AppHistory
        {
            get { return _AppHistory; }
            set
            {
                if (Equals(_AppHistory, value))
                    return;

                _AppHistory = value;
                OnPropertyChanged();
            }
        }

        List<AptHistoryPartUsage> _Parts;
        public List<AptHistoryPartUsage> Parts
        {
            get { return _Parts; }
            set
            {
                // List does not override Equals, so this is a reference check; assigning a
                // different list with the same parts still raises PropertyChanged.
                if (Equals(_Parts, value))
                    return;

                _Parts = value;
                OnPropertyChanged();
            }
        }

        public EquipmentHistoryDetailVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, AppointmentHistory appHist)
            : base(uow, repo, errorHandler)
        {
            AppHistory = appHist;
            // ToList copies UsedParts into a new list once, so later changes to the appointment's
            // parts collection are not shown; a null appHist throws here.
            Parts = appHist.UsedParts.ToList();
        }
    }
}
