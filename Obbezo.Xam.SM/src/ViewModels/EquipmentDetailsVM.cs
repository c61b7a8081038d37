/*
 * Shows one appointment equipment item and lets the user remove it from its case. The constructor
 * stores the item and registers a one-shot handler for the "UpdateAnalysisCode" message, which
 * writes a value into matching analysis codes. LoadData reads the AllowEquipmentChanges setting
 * and populates each analysis code's children. RemoveEquipmentCommand checks that setting and asks
 * for confirmation. On Yes it removes the equipment from the case found in the local repository,
 * then leaves the page.
 */
using Autofac;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class EquipmentDetailsVM : NavigationVM
    {
        public delegate EquipmentDetailsVM Factory(AppointmentEquipment appEq);

        // Is equipment removal allowed?
        private bool _AllowEquipmentChanges;
        public bool AllowEquipmentChanges
        {
            get => _AllowEquipmentChanges;
            set
            {
                if (_AllowEquipmentChanges == value)
                    return;

                _AllowEquipmentChanges = value;
                // RemoveEquipmentCommand builds a new command on every read, so raising its change
                // makes bindings fetch it again whenever removal is switched on or off.
                OnPropertyChanged("RemoveEquipmentCommand");
                OnPropertyChanged();
            }
        }

        private AppointmentEquipment _AppEquip;
        public AppointmentEquipment AppEquip
        {
            get { return _AppEquip; }
            set
            {
                if (Equals(_AppEquip, value))
                    return;

                _AppEquip = value;
                OnPropertyChanged();
            }
        }

        public EquipmentDetailsVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, AppointmentEquipment appEq)
            : base(uow, repo, errorHandler)
        {

            AppEquip = appEq;

            // Clear out anything listening for this message
            FormsToolkit.MessagingService.Current.Unsubscribe<List<string>>("UpdateAnalysisCode");
            // The message payload holds the new value at index 0 and the mapping index as text at
            // index 1; for example ["A1", "3"] sets Value to "A1" on every analysis code whose
            // Mapping.Index is 3. long.Parse throws if index 1 is not a whole number.
            FormsToolkit.MessagingService.Current.Subscribe<List<string>>("UpdateAnalysisCode", async (service, info) =>
            {
                foreach (var ac in AppEquip.Equipment.AnalysisCodes)
                {
                    if (ac.Mapping.Index == long.Parse(info[1]))
                    {
                        ac.Value = info[0];
                    }
                }
                // The handler removes itself after its first message, so each subscription applies
                // exactly one update.
                FormsToolkit.MessagingService.Current.Unsubscribe<List<string>>("UpdateAnalysisCode");
            });
        }

        public void LoadData()
        {
            // The setting is read again on each LoadData call, so a changed setting takes effect
            // the next time the page loads its data.
            AllowEquipmentChanges = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.AllowEquipmentChanges);
            if (AppEquip.Equipment?.AnalysisCodes != null)
            {
                foreach (var ey in AppEquip.Equipment.AnalysisCodes)
                {
                    LocalRepo.PopulateChildren(ey);
                }
            }
        }

        

        public ICommand BackCommand => new NoOverlapCommand(new Command(async () => { await PopAsync(); }));

        public ICommand RemoveEquipmentCommand => new NoOverlapCommand(new Command(() =>
        {
            try
            {
                // The setting is checked when the command runs, so removal is refused even while
                // the command is still bound.
                if (!AllowEquipmentChanges)
                {
                    FormsToolkit.MessagingService.Current.SendMessage("DisplayAlert", new FormsToolkit.MessagingServiceAlert()
                    {
                        Message = "Equipment removal has been disallowed",
                        Cancel = "OK",
                        Title = "Invalid action"
                    });
                    return;
                }

                FormsToolkit.MessagingService.Current.SendMessage("DisplayQuestion", new FormsToolkit.MessagingServiceQuestion()
                {
                    Question = "Are you sure you want to remove this equipment item from the case?",
                    Negative = "No",
                    Positive = "Yes",
                    Title = "Confirm Removal",
                    OnCompleted = async (result) =>
                    {
                        if (result)
                        {
                            // The case is looked up locally by the item's SiSMCaseID, and the page
                            // is popped only after the removal finishes; answering No does
                            // nothing.
                            await UoW.RemoveEquipmentFromCase(AppEquip.Equipment, LocalRepo.SingleOrDefault<CaseModel>(c => c.SiSMCaseId == AppEquip.SiSMCaseID, false));
                            await PopAsync();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }));

        
    }
}
