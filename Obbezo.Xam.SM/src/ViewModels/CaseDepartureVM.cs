/*
 * Backs the departure sign-off for one work appointment. LoadData must be called after
 * construction. It copies the saved signer, signature and reporting email, defaults the email to
 * the case contact, and builds a parts summary, the case sub-status and the actual arrival and
 * departure times. Each editable field re-raises CanSubmit and SubmitCommand, so the submit button
 * re-evaluates as the user types. SubmitCommand writes the edits and the last known location back
 * onto the appointment. It then hands the appointment to the unit of work, with a callback that
 * locks editing, asks for the case overview and closes the modal.
 */
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class CaseDepartureVM : NavigationVM
    {
        public delegate CaseDepartureVM Factory(WorkAppointment app);

        #region Properties

        #region Departure PropertiesD
        private string _DepartureSignedBy;
        public string DepartureSignedBy
        {
            get { return _DepartureSignedBy; }
            set
            {
                // Ordinal comparison means a change of case alone still counts as a change and
                // raises notifications.
                if (string.Equals(_DepartureSignedBy, value, StringComparison.Ordinal)) return;
                _DepartureSignedBy = value;
                OnPropertyChanged(nameof(InvalidSignedBy));
                OnPropertyChanged(nameof(CanSubmit));
                // SubmitCommand builds a new RelayCommand on each read, so re-raising it makes the
                // view fetch one whose CanExecute reflects the current CanSubmit.
                OnPropertyChanged(nameof(SubmitCommand));
                OnPropertyChanged(nameof(DepartureSignedBy));
            }
        }

        private string _DepartureSignature;
        public string DepartureSignature
        {
            get { return _DepartureSignature; }
            set
            {
                if (string.Equals(_DepartureSignature, value, StringComparison.Ordinal)) return;
                _DepartureSignature = value;
                OnPropertyChanged(nameof(CanSubmit));
                OnPropertyChanged(nameof(SubmitCommand));
                OnPropertyChanged(nameof(DepartureSignature));
            }
        }

        private string _ReportingEmail;
        public string ReportingEmail
        {
            get { return _ReportingEmail; }
            set
            {
                if (string.Equals(_ReportingEmail, value, StringComparison.Ordinal)) return;
                _ReportingEmail = value;
                OnPropertyChanged(nameof(InvalidEmail));
                OnPropertyChanged(nameof(CanSubmit));
                OnPropertyChanged(nameof(SubmitCommand));
                OnPropertyChanged(nameof(ReportingEmail));
            }
        }

        private bool _CanEdit = true;
        public bool CanEdit
        {
            get { return _CanEdit; }
            set
            {
                if (_CanEdit == value)
                {
                    return;
                }

                _CanEdit = value;
                // CaseSubStatusPressed can only run while CanEdit is true, so it is re-raised to
                // refresh the enabled state of the sub-status button.
                OnPropertyChanged(nameof(CaseSubStatusPressed));
                OnPropertyChanged(nameof(CanEdit));
            }
        }

        private DateTime? _EarliestArrival;
        public DateTime? EarliestArrival
        {
            get { return _EarliestArrival; }
            set
            {
                if (Nullable.Equals(_EarliestArrival, value)) return;
                _EarliestArrival = value;
                OnPropertyChanged(nameof(EarliestArrival));
            }
        }

        private DateTime? _LatestDeparture;
        public DateTime? LatestDeparture
        {
            get { return _LatestDeparture; }
            set
            {
                if (Nullable.Equals(_LatestDeparture, value)) return;
                _LatestDeparture = value;
                OnPropertyChanged(nameof(LatestDeparture));
            }
        }
        #endregion

        #region Other stuff
        private SignatureControl control;

        /// <summary>
        /// Keeps the control and fills it with the current signature; any failure goes to
        /// ErrorHandler instead of reaching the caller.
        /// </summary>
        public void PopulateSignature(SignatureControl co)
        {
            try
            {
                control = co;
                control.Populate(DepartureSignature);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Submission needs a signature and a signer name, plus an email that is either empty or
        /// well formed.
        /// </summary>
        public bool CanSubmit => !string.IsNullOrEmpty(DepartureSignature) && InvalidSignedBy == false && InvalidEmail == false;

        private WorkAppointment _Appointment;
        public WorkAppointment Appointment
        {
            get { return _Appointment; }
            set
            {
                if (Equals(_Appointment, value)) return;
                _Appointment = value;
                OnPropertyChanged(nameof(Appointment));
            }
        }

        /// <summary>
        /// An empty email is not treated as invalid, so the field is optional; a non-empty one must
        /// match the pattern, ignoring case.
        /// </summary>
        public bool InvalidEmail => !string.IsNullOrEmpty(ReportingEmail) && 
            !Regex.IsMatch(ReportingEmail,
            @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$", RegexOptions.IgnoreCase);

        private string _UsedPartsList;
        public string UsedPartsList
        {
            get { return _UsedPartsList; }
            set
            {
                if (string.Equals(_UsedPartsList, value, StringComparison.Ordinal)) return;
                _UsedPartsList = value;
                OnPropertyChanged(nameof(UsedPartsList));
            }
        }

        /// <summary>
        /// Any non-empty name passes, including whitespace only.
        /// </summary>
        public bool InvalidSignedBy => string.IsNullOrEmpty(DepartureSignedBy);

        private CaseSubStatus _CaseSubStatus;
        public CaseSubStatus CaseSubStatus
        {
            get { return _CaseSubStatus; }
            set
            {
                if (Equals(_CaseSubStatus, value)) return;
                _CaseSubStatus = value;
                OnPropertyChanged(nameof(CaseSubStatusName));
                OnPropertyChanged(nameof(CaseSubStatus));
            }
        }

        /// <summary>
        /// Shows "N/A" until a sub-status is loaded or picked.
        /// </summary>
        public string CaseSubStatusName => CaseSubStatus?.Name ?? "N/A";

        private bool _ShowStatus = true;
        public bool ShowStatus
        {
            get { return _ShowStatus; }
            private set
            {
                if (_ShowStatus == value)
                {
                    return;
                }

                _ShowStatus = value;
                OnPropertyChanged(nameof(ShowStatus));
            }
        }
        #endregion

        #endregion

        public CaseDepartureVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, WorkAppointment app) : base(uow, repo, errorHandler)
        {
            Appointment = app;
        }

        public void LoadData()
        {
            DepartureSignedBy = Appointment.DepartureSignedBy;
            DepartureSignature = Appointment.DepartureSignature;
            ReportingEmail = Appointment.ReportingEmail;
            
            // This only fills an empty value, so an email already saved on the appointment is
            // kept.
            if (string.IsNullOrEmpty(ReportingEmail))
            {
                // This is just a convenience method. Nothing prevents the user from changing this value.
                // However, on opening the page we will default this value to the contact email of the case.
                ReportingEmail = LocalRepo.SingleOrDefault<CaseModel>(c => c.SiSMCaseId == Appointment.SiSMCaseID, false)?.ContactEmail;
            }

            // Used stock is matched on the appointment ID, so only parts recorded against this
            // visit are listed.
            var caseUsedStocks = LocalRepo.QueryList<CaseUsedStock>(c => c.ObbezoAppointmentID == Appointment.ObbezoAppointmentID);

            // Rows are grouped by stock name and free-text description, with quantities summed per
            // group. For example, two "Filter" rows of 1 and 2 give "Filter - 3". Where a row has
            // no stock item name, the description is shown instead.
            UsedPartsList = string.Join(Environment.NewLine,
                caseUsedStocks
                .GroupBy(c => new { c.StockItem?.Name, c.FTDescription })
                .Select(c => string.IsNullOrEmpty(c.Key.Name) ? $"{c.Key.FTDescription} - {c.Sum(a => a.Quantity)}" : $"{c.Key.Name} - {c.Sum(a => a.Quantity)}"));

            // An ID of zero or less means the case has no sub-status, so the lookup is skipped and
            // CaseSubStatus stays null.
            if (Appointment.Case.SiSMDocumentSubStatusID > 0)
            {
                CaseSubStatus = LocalRepo.SingleOrDefault<CaseSubStatus>(c => c.SiSMDocumentSubStatusID == Appointment.Case.SiSMDocumentSubStatusID, false);
            }

            // An appointment that already has a signature opens read-only; EditCommand can unlock
            // it.
            if (!string.IsNullOrEmpty(DepartureSignature))
            {
                CanEdit = false;
            }

            // The arrival time is the earliest start among the real, non-estimate bookings. It is
            // null when there are no bookings or none has a start.
            EarliestArrival = Appointment.AppointmentTimeBookings?.Where(c => c.StartTime.HasValue)
                            .Where(c => c.IsEstimate == false)
                            .OrderBy(c => c.StartTime)
                            .FirstOrDefault()?.StartTime;

            // The departure time is the latest end among the real, non-estimate bookings, and it
            // is null in the same cases.
            LatestDeparture = Appointment.AppointmentTimeBookings?.Where(c => c.EndTime.HasValue)
                            .Where(c => c.IsEstimate == false)
                            .OrderByDescending(c => c.EndTime)
                            .FirstOrDefault()?.EndTime;
        }

        #region Commands
        public ICommand CancelCommand => new Command(async () => { await PopModalAsync(); });

        public ICommand EditCommand => new Command(() => { CanEdit = true; });

        public ICommand SignCommand => new Command(async () => { await PushModalAsync(new CaseDepartureSignaturePage(this)); });

        public ICommand SubmitCommand => new RelayCommand(
            async item =>
            {
                try
                {
                    // The edits are written back onto the appointment only here, so cancelling
                    // leaves the appointment unchanged.
                    Appointment.DepartureSignedBy = DepartureSignedBy;
                    Appointment.DepartureSignature = DepartureSignature;
                    Appointment.ReportingEmail = ReportingEmail;

                    // The case sub-status is overwritten only when one was loaded or picked;
                    // otherwise the case keeps its current values.
                    if (CaseSubStatus != null)
                    {
                        Appointment.Case.SiSMDocumentSubStatusID = CaseSubStatus.SiSMDocumentSubStatusID;
                        Appointment.Case.SiSMDocumentSubStatusName = CaseSubStatus.Name;
                    }

                    // The last known location may be null, for example with no cached fix; the
                    // coordinates are then left as they were.
                    var location = await Geolocation.GetLastKnownLocationAsync();
                    if (location != null)
                    {
                        Appointment.Longitude = location.Longitude;
                        Appointment.Latitude = location.Latitude;
                    }

                    // The callback locks editing, asks the case screen to switch to the overview
                    // for this appointment, and closes the modal.
                    await UoW.DepartureSignature(Appointment, async () =>
                    {
                        CanEdit = false;
                        MessagingCenter.Instance.Send(new CaseNavigationRequest(MenuType.Overview, Appointment.ObbezoAppointmentID), "ChangeCaseView");
                        await PopModalAsync();
                    });

                }
                catch (Exception ex)
                {
                    ErrorHandler.HandleError(ex);
                }
            },
            item => (CanSubmit));

        /// <summary>
        /// Opens the sub-status list with CaseSubStatusSelected as its callback; the command is
        /// enabled only while CanEdit is true.
        /// </summary>
        public ICommand CaseSubStatusPressed => new RelayCommand(() =>
        {
            CaseSubStatusList page = new CaseSubStatusList(CaseSubStatusSelected);
            PushAsync(page);
        }, () => CanEdit);

        #endregion

        /// <summary>
        /// Setting the property also re-raises CaseSubStatusName, so the chosen name shows at once.
        /// </summary>
        private void CaseSubStatusSelected(CaseSubStatus status)
        {
            CaseSubStatus = status;
        }
    }

}
