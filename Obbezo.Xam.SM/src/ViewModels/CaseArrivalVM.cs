/*
 * Collects an arrival signature for a work appointment and records the device's last known
 * location when it is submitted. The constructor subscribes to PropertyChanged on both the
 * appointment and its case and re-raises each as a CanSubmit change, so edits to the signature or
 * signer name re-run validation. An existing signature locks editing until EditCommand unlocks it.
 * Submitting stamps the location, hands the appointment to the unit of work, and passes a callback
 * that locks editing and asks the case view to switch to questions or attachments.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class CaseArrivalVM : NavigationVM
    {
        private WorkAppointment _Appointment;
        private bool _RequireSignature;
        private string _AgreementText;
        private CaseModel _Case;
        private bool _CanEdit = true;

        /// <summary>
        /// Both app and app.Case must be non-null, since handlers are attached to each straight
        /// away.
        /// </summary>
        public CaseArrivalVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, WorkAppointment app, bool requireSignature) : base(uow, repo, errorHandler)
        {
            RequireSignature = requireSignature;
            Appointment = app;
            Case = app.Case;
            Appointment.PropertyChanged += CaseArrivalVM_PropertyChanged;
            Case.PropertyChanged += CaseArrivalVM_PropertyChanged;

            if (!string.IsNullOrEmpty(Appointment.ArrivalSignature))
            {
                CanEdit = false;
            }   
            
            // The agreement text is read from the app settings once, at construction.
            AgreementText = SMAppContext.Instance.GetSettingValue(AppSettings.UserAgreementText);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads as !RequireSignature || (signature
        /// &amp;&amp; signer). Without a required signature, submission is always allowed;
        /// otherwise both the signature data and the signed-by name must be non-empty.
        /// </summary>
        public bool CanSubmit => !RequireSignature || !string.IsNullOrEmpty(Appointment.ArrivalSignature) && !string.IsNullOrEmpty(Appointment.ArrivalSignedBy);

        public WorkAppointment Appointment { get => _Appointment; set { if (object.Equals(_Appointment, value)) return; _Appointment = value; OnPropertyChanged("CanSubmit"); OnPropertyChanged("SubmitCommand"); OnPropertyChanged(nameof(Appointment)); } }
        public bool RequireSignature { get => _RequireSignature; set { if (_RequireSignature == value) { return; } _RequireSignature = value; OnPropertyChanged("CanSubmit"); OnPropertyChanged("SubmitCommand"); OnPropertyChanged(nameof(RequireSignature)); } }
        public string AgreementText { get => _AgreementText; private set { if (string.Equals(_AgreementText, value, StringComparison.Ordinal)) { return; } _AgreementText = value; OnPropertyChanged(nameof(AgreementText)); } }
        public bool CanEdit { get => _CanEdit; set { if (_CanEdit == value) { return; } _CanEdit = value; OnPropertyChanged(nameof(CanEdit)); } }
        public CaseModel Case { get => _Case; set { if (object.Equals(_Case, value)) return; _Case = value; OnPropertyChanged(nameof(Case)); } }

        SignatureControl control;
        /// <summary>
        /// Fills the given control with the stored signature so a previously signed arrival is
        /// shown. A failure goes to the error handler rather than being thrown.
        /// </summary>
        public void PopulateSignature(SignatureControl co)
        {
            try
            {
                control = co;
                control.Populate(Appointment.ArrivalSignature);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        private void CaseArrivalVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Pass-on so validation can occur for signature name field
            OnPropertyChanged(nameof(CanSubmit));
        }

        public ICommand EditCommand => new Command( ( ) =>
        {
            // For re-editing existing signatures
            CanEdit = true;
        });

        public ICommand SubmitCommand => new RelayCommand(async (item) => {
            try
            {
                // Get location
                var location = await Geolocation.GetLastKnownLocationAsync();
                // GetLastKnownLocationAsync can return null when no location is cached; the stored
                // coordinates are then left as they were.
                if (location != null)
                {
                    Appointment.Longitude = location.Longitude;
                    Appointment.Latitude = location.Latitude;
                }
                // The callback locks editing and picks the next view. Unanswered appointment
                // questions take priority over attachments.
                await UoW.ArrivalSignature(Appointment, async () =>
                {
                    CanEdit = false;
                    // Send message to switch page back to the attachments view (or questions depending if they need answering)
                    MenuType type = AppointmentCoordinator.HasUnansweredAppointmentQuestions(Appointment) ? MenuType.AppQuestions : MenuType.Attachments;

                    MessagingCenter.Instance.Send(new CaseNavigationRequest(type, Appointment.ObbezoAppointmentID), "ChangeCaseView");
                    await Task.CompletedTask;
                });
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }, (item) => CanSubmit, this);
        
        public delegate CaseArrivalVM Factory(WorkAppointment app, bool requireSignature);
    }
}
