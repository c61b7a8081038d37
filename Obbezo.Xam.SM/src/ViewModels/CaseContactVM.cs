/*
 * Backs the contact screen for one case appointment. The constructor stores the appointment and
 * its case, and the Case setter then re-notifies every property and command that depends on the
 * case. The contact commands clean up the case's phone number or email and pass it to the device
 * messaging plugin. If the device can't handle the request, they show an error alert instead. The
 * directions command geocodes the case postcode through GetPosition and opens driving directions
 * in an external maps app. The time-booking members read the appointment and a start/stop setting,
 * and a coordinator updates the current booking.
 */
using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.ViewModels.Base;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Plugin.Messaging;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.UICoordinators;

namespace Obbezo.Xam.SM.ViewModels
{
    public class CaseContactVM : NavigationVM
    {
        public delegate CaseContactVM Factory(CaseAppointment app);
        #region Properties
        #region Appointment
        private CaseAppointment _Appointment;
        public CaseAppointment Appointment
        {
            get { return _Appointment; }
            set
            {
                if (Equals(_Appointment, value)) return;
                _Appointment = value;
                // The two time-booking properties are derived from the appointment, so they are
                // re-raised here; without this, bindings would keep showing the old appointment's
                // visibility and colour.
                OnPropertyChanged(nameof(IsTimeBookingVisible));
                OnPropertyChanged(nameof(TimeBookingColor));
                OnPropertyChanged(nameof(Appointment));
            }
        }
        #endregion

        #region Case
        private CaseModel _Case;
        public CaseModel Case
        {
            get { return _Case; }
            set
            {
                if (Equals(_Case, value)) return;
                _Case = value;
                // Every case-derived flag, the contact name and the contact commands are
                // re-raised, so the view updates together when the case is replaced.
                OnPropertyChanged(nameof(HasAddress));
                OnPropertyChanged(nameof(HasEmailAddress));
                OnPropertyChanged(nameof(HasPhoneNumber));
                OnPropertyChanged(nameof(ContactName));
                OnPropertyChanged(nameof(DialNumberCommand));
                OnPropertyChanged(nameof(MessageNumberCommand));
                OnPropertyChanged(nameof(EmailCommand));
                OnPropertyChanged(nameof(Case));
            }
        }
        #endregion

        private readonly Geocoder _Geocoder;
        public CaseContactVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, CaseAppointment app) : base(uow, repo, errorHandler)

        {
            // The geocoder is created once and reused by every GetPosition call.
            _Geocoder = new Geocoder();
            Appointment = app;
            // The case comes from the appointment, so app must not be null or the constructor
            // throws.
            Case = app.Case;
        }

        /// <summary>
        /// Only the postcode counts as an address; GetPosition relies on this flag to skip
        /// geocoding.
        /// </summary>
        public bool HasAddress => !string.IsNullOrEmpty(Case?.LocationPostCode);
        #region ValidAddress
        private bool _ValidAddress;
        public bool ValidAddress
        {
            get { return _ValidAddress; }
            set
            {
                if (_ValidAddress == value) return;
                _ValidAddress = value;
                OnPropertyChanged(nameof(ValidAddress));
            }
        }
        #endregion

        public bool HasEmailAddress => !string.IsNullOrEmpty(Case?.ContactEmail);

        public bool HasPhoneNumber => !string.IsNullOrEmpty(Case?.ContactPhoneNumber);

        public string ContactName
        {
            // An empty or missing contact name falls back to the fixed placeholder text, so the
            // binding never shows a blank.
            get { if (string.IsNullOrEmpty(Case?.ContactName)) { return "No Contact for Case"; } return Case?.ContactName; }
        }
        #endregion

        #region Commands
        private Command _DialNumberCommand;
        public Command DialNumberCommand
        {
            get
            {
                // The command is created on first access and then cached, so later reads return
                // the same instance.
                return _DialNumberCommand ?? (_DialNumberCommand = new Command(ExecuteDialNumberCommand));
            }
        }

        private void ExecuteDialNumberCommand()
        {
            // Unlike the display properties, this dereferences Case directly, so Case must be set
            // before the command runs.
            if (string.IsNullOrWhiteSpace(Case.ContactPhoneNumber)) return;
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            // If the device can't place calls, an alert with the error sound is shown and nothing
            // is dialled.
            if (phoneDialer.CanMakePhoneCall)
                phoneDialer.MakePhoneCall(SanitizePhoneNumber(Case.ContactPhoneNumber));
            else
                RequestAlert("Error",
                            "Unable to start a phone call, it may not be supported by your device.",
                            "OK",
                            SMSoundPlayer.Sounds.Error);

        }



        private Command _MessageNumberCommand;
        public Command MessageNumberCommand
        {
            get
            {
                return _MessageNumberCommand ?? (_MessageNumberCommand = new Command(ExecuteMessageNumberCommand));
            }
        }

        private void ExecuteMessageNumberCommand()
        {
            if (string.IsNullOrWhiteSpace(Case.ContactPhoneNumber)) return;
            var smsMessenger = CrossMessaging.Current.SmsMessenger;
            if (smsMessenger.CanSendSms)
                smsMessenger.SendSms(SanitizePhoneNumber(Case.ContactPhoneNumber));
            else
                RequestAlert("Error",
                            "Unable to send an SMS, it may not be supported by your device.",
                            "OK",
                            SMSoundPlayer.Sounds.Error);

        }

        /// <summary>
        /// Keeps digits only, for example "+44 (0)20-7946" becomes "440207946"; the leading plus
        /// and any separators are dropped.
        /// </summary>
        private string SanitizePhoneNumber(string value)
        {
            return new string(
                value.ToCharArray()
                        .Where(c => Char.IsDigit(c))
                        .ToArray());
        }

        private Command _EmailCommand;
        public Command EmailCommand
        {
            get
            {
                return _EmailCommand ?? (_EmailCommand = new Command(ExecuteEmailCommandCommand));
            }
        }

        /// <summary>
        /// Sends to the raw ContactEmail; unlike the phone commands, the address is not sanitized.
        /// </summary>
        private void ExecuteEmailCommandCommand()
        {
            if (string.IsNullOrWhiteSpace(Case.ContactEmail)) return;
            var emailMessenger = CrossMessaging.Current.EmailMessenger;
            if (emailMessenger.CanSendEmail)
                emailMessenger.SendEmail(Case.ContactEmail);
            else
                RequestAlert("Error",
                            "Unable to compose email, do you have an email client configured?",
                            "OK",
                            SMSoundPlayer.Sounds.Error);
        }



        private Command _GetDirectionsCommand;
        public Command GetDirectionsCommand
        {
            get
            {
                // The async body catches its own exceptions, so failures reach ErrorHandler rather
                // than escaping the command.
                return _GetDirectionsCommand ??
                      (_GetDirectionsCommand = new Command(async () => await ExecuteGetDirectionsCommand()));
            }
        }

        private async Task ExecuteGetDirectionsCommand()
        {
            try
            {
                // When there is no postcode, or the geocoder finds nothing, this is (0,0) and
                // navigation is still attempted.
                Position position = await GetPosition();
                Pin p = new Pin { Position = position };
                await CrossExternalMaps.Current.NavigateTo(
                    p.Label,
                    p.Position.Latitude,
                    p.Position.Longitude,
                    NavigationType.Driving);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        public async Task<Position> GetPosition()
        {
            // (0,0) is the result returned when the case has no postcode.
            Position p = new Position(0, 0);
            if (!HasAddress) return p;
            // IsBusy is set back to false once the lookup finishes, whether or not it succeeds.
            IsBusy = true;
            try
            {
                // The geocoding runs on the thread pool and assigns the captured p, which is read
                // only after the await completes.
                await Task.Run(async () =>
                {
                    // Joining a single string gives that string back, so the address sent to the
                    // geocoder is the postcode itself.
                    var address = string.Join(",", Case?.LocationPostCode);
                    // If the geocoder returns no positions, FirstOrDefault gives the default
                    // Position, which is (0,0).
                    p = (await _Geocoder.GetPositionsForAddressAsync(address)).FirstOrDefault();
                });
            }
            finally
            {
                IsBusy = false;
            }
            return p;
        }
        #endregion

        #region Timebooking Stuff

        /// <summary>
        /// Visible only when the start/stop setting is on and the appointment is loaded and not
        /// complete; with a null appointment, null == false is false, so the button is hidden.
        /// </summary>
        public bool IsTimeBookingVisible =>
            SMAppContext.Instance.GetSettingValue<bool>(Obbezo.Xam.SM.Models.Context.AppSettings.UseStartStopTimeBooking) &&
            Appointment?.IsComplete == false;


        /// <summary>
        /// Falls back to the ObbezoGreen resource when there is no appointment or it gives no
        /// colour; that key must exist in the application resources.
        /// </summary>
        public Color TimeBookingColor => Appointment?.ActiveTimeBookingColorStatus ?? (Color)Xamarin.Forms.Application.Current.Resources["ObbezoGreen"];

        public System.Windows.Input.ICommand TimeBookingCommand => new Command(async () =>
        {
            try
            {
                // A new coordinator is built on each press from the current appointment and unit
                // of work; afterwards the colour is re-raised, because the booking state it
                // reflects may have changed.
                TimeTrackingCoordinator coordinator = new TimeTrackingCoordinator(Appointment, UoW);
                await coordinator.UpdateCurrentTimeBooking();
                OnPropertyChanged(nameof(TimeBookingColor));
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        });

        /// <summary>
        /// Lets outside code refresh the colour binding after changing the appointment's booking
        /// state without going through TimeBookingCommand.
        /// </summary>
        public void UpdateTimeBookingColor()
        {
            OnPropertyChanged(nameof(TimeBookingColor));
        }
        #endregion

    }
}
