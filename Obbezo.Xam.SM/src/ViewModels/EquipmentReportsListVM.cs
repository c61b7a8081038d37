/*
 * Lists the equipment reports stored locally for one item on a case and decides whether a new
 * report may be added. Reports for the current appointment are grouped first, followed by a group
 * for other appointments. The constructor populates the item's analysis codes and builds the
 * commands that open an existing report or the add-report page from UICoordinators.
 * LoadDataInternal queries responses for the equipment and case, sets AllowNewReport from the
 * RequireEquipmentReportForEachVisit setting and marks reports read-only.
 */
using Plugin.Connectivity;
using Obbezo.Xam.SM.DeviceFeatures;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure.Responses;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class EquipmentReportsListVM : GroupedListWithSearchVM<EquipmentQuestionResponseViewModelGroup, EquipmentQuestionResponseViewModel>
    {
        public delegate EquipmentReportsListVM Factory(AppointmentEquipment equip, CaseAppointment apt);

        private CaseAppointment _Appointment;
        public CaseAppointment Appointment
        {
            get => _Appointment;
            set
            {
                if (Equals(_Appointment, value))
                    return;

                _Appointment = value;
                OnPropertyChanged();
            }
        }

        private AppointmentEquipment _AptEquipment;
        public AppointmentEquipment AptEquipment
        {
            get => _AptEquipment;
            set
            {
                if (Equals(_AptEquipment, value))
                    return;

                _AptEquipment = value;
                OnPropertyChanged();
            }
        }

        public override string LoadingMessage { get => "Loading Report List"; }

        private ICommand _ItemSelectedCommand;

        public override ICommand ItemSelectedCommand => _ItemSelectedCommand;

        private bool _AllowNewReport;
        public bool AllowNewReport
        {
            get => _AllowNewReport;
            set
            {
                if (_AllowNewReport == value)
                    return;

                _AllowNewReport = value;
                OnPropertyChanged();
            }
        }

        private ICommand _AddNewReportCommand;

        public ICommand AddNewReportCommand { get => _AddNewReportCommand; }

        public EquipmentReportsListVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, AppointmentEquipment equip, CaseAppointment apt)
            : base(uow, repo, errorHandler)
        {
            Appointment = apt;
            AptEquipment = equip;

            foreach(var ey in AptEquipment.Equipment.AnalysisCodes ?? new List<Models.Objects.Equipment.EquipmentAnalysisCode>())
            {
                LocalRepo.PopulateChildren(ey);
            }

            // The response's children are populated before the report page is created, and the
            // item's ReadOnly flag is passed to that page along with it.
            _ItemSelectedCommand = new Command<EquipmentQuestionResponseViewModel>(async (EquipmentQuestionResponseViewModel item) =>
            {
                try
                {
                    LocalRepo.PopulateChildren(item.EquipmentQuestionResponse);
                    await PushAsync(new EquipmentReportPage(item.EquipmentQuestionResponse, item.ReadOnly));
                }
                catch (Exception ex)
                {
                    ErrorHandler.HandleError(ex);
                }
            });

            _AddNewReportCommand = new Command(async () => {
                try
                {
                    var page = await UICoordinators.QuestionsUICoordinator.GetAddEquipmentReportPage(equip, Appointment);
                    await PushAsync(page);
                }
                catch (Exception ex)
                {
                    ErrorHandler.HandleError(ex);
                }
            });
        }

        protected override async Task<IEnumerable<EquipmentQuestionResponseViewModelGroup>> LoadDataInternal()
        {
            // The appointment equipment, then its equipment, have their children populated before
            // the query reads IDs from Equipment.
            LocalRepo.PopulateChildren(AptEquipment);
            LocalRepo.PopulateChildren(AptEquipment.Equipment);
            // Responses match on equipment ID and case ID only, so reports from every appointment
            // on this case are included.
            var res = LocalRepo.QueryList<EquipmentQuestionResponse>(c => 
                c.EquipmentID == AptEquipment.Equipment.ObbezoEquipmentID && c.SiSMCaseID == AptEquipment.Equipment.CaseID, 
                true);

            bool requireEquipmentReportForEachVisit = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.RequireEquipmentReportForEachVisit);
            if (requireEquipmentReportForEachVisit)
            {
                // With the setting on, a new report is allowed only when this appointment has none
                // yet.
                AllowNewReport = AptEquipment.GetReportForThisAppointment() == null;
            }
            else
            {
                // With the setting off, a new report is allowed only while no response is
                // unfailed: no responses or [Failed, Failed] give true, while [Failed, not failed]
                // gives false.
                AllowNewReport = !res.Any(c => !c.Failed);
            }

            // Reports are read-only only when the setting is on and they belong to another
            // appointment; for example, with the setting on, a response from appointment 10 viewed
            // from appointment 12 is read-only.
            var groupedRes = res.Select(c => new EquipmentQuestionResponseViewModel()
            {
                EquipmentQuestionResponse = c,
                ThisAppointment = c.ObbezoAppointmentID == AptEquipment.AppointmentID,
                ReadOnly = requireEquipmentReportForEachVisit ? !(c.ObbezoAppointmentID == AptEquipment.AppointmentID) : false
            }).GroupBy(c => c.ThisAppointment)
                .Select(c =>
                {
                    var group = new EquipmentQuestionResponseViewModelGroup();
                    group.Reset(c, false);
                    group.ThisAppointment = c.Key;
                    return group;
                }).OrderBy(c => !c.ThisAppointment);
            return groupedRes;
        }
    }
}
