/*
 * Loads an equipment item's visit history online and shows it grouped by case number, newest
 * visits first, with a count summary. The constructor populates the equipment's analysis codes and
 * builds the selection command that opens a detail page for a visit. OnAppearing runs
 * LoadData(true) only while RequiresUpdate is true. LoadDataInternal fetches the history from UoW
 * and sets AppointmentCount and CaseCount, which feed ResultString.
 */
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
    public class EquipmentHistoryVM : GroupedListWithSearchVM<AppointmentHistoryGroup, AppointmentHistory>
    {
        public delegate EquipmentHistoryVM Factory(CaseEquipment equip, long appID);

        private int _AppointmentCount;
        public int AppointmentCount 
        { 
            get => _AppointmentCount; 
            set
            {
                if (_AppointmentCount == value)
                    return;

                _AppointmentCount = value;
                // ResultString is computed from both counts, so each count setter raises its
                // change too; for example, 7 visits in 3 cases read "7 Visits over 3 Cases".
                OnPropertyChanged(nameof(ResultString));
                OnPropertyChanged();
            }
        }

        private int _CaseCount;
        public int CaseCount
        {
            get => _CaseCount; 
            set
            {
                if (_CaseCount == value)
                    return;

                _CaseCount = value;
                OnPropertyChanged(nameof(ResultString));
                OnPropertyChanged();
            }
        }

        public string ResultString => $"{AppointmentCount} Visits over {CaseCount} Cases";

        private long _AppointmentID;
        public long AppointmentID
        {
            get => _AppointmentID;
            set
            {
                if (_AppointmentID == value)
                    return;

                _AppointmentID = value;
                OnPropertyChanged();
            }
        }

        private CaseEquipment _Equipment;
        public CaseEquipment Equipment
        {
            get => _Equipment;
            set
            {
                if (Equals(_Equipment, value))
                    return;

                _Equipment = value;
                OnPropertyChanged();
            }
        }

        public override string LoadingMessage { get => "Loading Equipment History (Online)"; }

        private ICommand _ItemSelectedCommand;

        public override ICommand ItemSelectedCommand => _ItemSelectedCommand;
        /// <summary>
        /// Starts true so the first OnAppearing loads; OnAppearing then clears it, and a caller
        /// setting it true again makes the next appearance reload.
        /// </summary>
        public bool RequiresUpdate = true;

        public EquipmentHistoryVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, CaseEquipment equip, long appID)
            : base(uow, repo, errorHandler)
        {
            AppointmentID = appID;
            Equipment = equip;
            // Equipment without analysis codes has none to load, as in EquipmentDetailsVM.LoadData.
            foreach(var ey in Equipment.AnalysisCodes ?? new List<Models.Objects.Equipment.EquipmentAnalysisCode>())
            {
                LocalRepo.PopulateChildren(ey);
            }

            // Built once here, so ItemSelectedCommand returns the same instance on every read; a
            // failure to open the detail page goes to ErrorHandler.
            _ItemSelectedCommand = new Command<AppointmentHistory>(async (AppointmentHistory item) =>
            {
                try
                {
                    await PushAsync(
                        new EquipmentHistoryDetailPage(item));
                }
                catch (Exception ex)
                {
                    ErrorHandler.HandleError(ex);
                }
            });
        }

        protected override async Task<IEnumerable<AppointmentHistoryGroup>> LoadDataInternal()
        {
            var history = await UoW.GetEquipmentHistory(Equipment, AppointmentID);
            AppointmentCount = history.Count();
            // Sorting newest first before grouping orders the visits inside each case newest
            // first. Because GroupBy keeps the order in which keys first appear, it also orders
            // the cases by their latest visit. For example, visits to case A on day 5, B on day 4
            // and A on day 1 give A (5, 1) then B (4).
            var groupedHistory = history.OrderByDescending(c => c.AppointmentDate).GroupBy(c => c.CaseNumber).Select(c =>
            {
                var group = new AppointmentHistoryGroup(c.Key);
                group.Reset(c, false);
                return group;
            });
            // Counting enumerates the deferred query, so CaseCount is the number of distinct case
            // numbers in the history.
            CaseCount = groupedHistory.Count();
            return groupedHistory;
        }

        public async Task OnAppearing()
        {
            if (RequiresUpdate)
            {
                await LoadData(true);
                RequiresUpdate = false;
            }
        }
    }
}
