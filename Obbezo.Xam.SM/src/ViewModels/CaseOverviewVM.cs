/*
 * Builds the read-only detail rows shown for a case appointment and drives its time-booking
 * button. LoadDataInternal turns fields of the appointment and its case into title, text and icon
 * rows. It then adds one row per analysis code after loading that code's children from the local
 * repository, and drops every row whose text is empty. Setting Appointment re-raises the button's
 * visibility and colour. The time booking command runs the coordinator and then refreshes the
 * colour, and UpdateTimeBookingColor lets callers force the same refresh.
 */
using FormsToolkit;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Tools;
using Obbezo.Xam.SM.UICoordinators;
using Obbezo.Xam.SM.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class CaseOverviewVM : ListVM<CaseOverviewVM.FormDataDisplay>
    {
        /// <summary>
        /// Takes only the appointment, so the unit of work, repository and error handler in the
        /// constructor have to be supplied by whatever binds this delegate.
        /// </summary>
        public delegate CaseOverviewVM Factory(CaseAppointment app);
        /// <summary>
        /// One displayed row: a heading, its value text and an icon glyph from MaterialIcons.
        /// </summary>
        public class FormDataDisplay
        {
            public FormDataDisplay(string title, string text, string icon)
            {
                Title = title;
                Text = text;
                Icon = icon;
            }
            public string Title { get; set; }
            public string Text { get; set; }
            public string Icon { get; set; }
        }

		#region Props
		private CaseAppointment _appointment;
		public override string LoadingMessage { get { return "Loading Case Info"; } }

        /// <summary>
        /// Selecting a row does nothing: the command body is empty, and a new command is built on
        /// every read.
        /// </summary>
        public override ICommand ItemSelectedCommand
        {
            get { return new Command(()=> { }); }
        }

		private CaseModel _case;
		#endregion

		/// <summary>
		/// Case is copied from app.Case once here, so a null app throws on that read, and later
		/// changes to Appointment do not update Case.
		/// </summary>
		public CaseOverviewVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, CaseAppointment app) : base(uow, repo, errorHandler)
		{
			Appointment = app;
			Case = app.Case;
		}

        protected override Task<IEnumerable<FormDataDisplay>> LoadDataInternal()
        {
            // appt is null when the appointment is not a WorkAppointment, and the Work Briefing
            // entry then becomes a null placeholder.
            WorkAppointment appt = Appointment as WorkAppointment;

            // BookedStartTime and BookedEndTime are optional; a missing planned time gives a null
            // text and that row is dropped.
            var dataRows= new  List<FormDataDisplay>
            {
                new FormDataDisplay("Summary", Case.Summary, MaterialIcons.Instance.DotsVertical),
                new FormDataDisplay("Planned Start Time", Appointment.BookedStartTime?.ToString("dd/MM/yy HH:mm") , MaterialIcons.Instance.Calendar),
                new FormDataDisplay("Planned End Time", Appointment.BookedEndTime?.ToString("dd/MM/yy HH:mm"), MaterialIcons.Instance.Calendar),
                new FormDataDisplay("Case Type", Case.CaseType, MaterialIcons.Instance.Wrench),
                new FormDataDisplay("Customer Order Number", Case.CustomerOrderNumber, MaterialIcons.Instance.Numeric),
                new FormDataDisplay("Fault Code", Case.FaultCode, MaterialIcons.Instance.AlertBoxOutline),
                appt != null && !string.IsNullOrEmpty(appt.WorkBriefing) ? new FormDataDisplay("Work Briefing", appt.WorkBriefing, MaterialIcons.Instance.InformationOutline) : null,
                new FormDataDisplay("Description", Case.Description, MaterialIcons.Instance.Details),
                new FormDataDisplay("Sub Status", Case.SiSMDocumentSubStatusName, MaterialIcons.Instance.FileCheck)
            };

            if(Case.AnalysisCodes != null)
            {
                // Analysis codes are appended after the fixed rows, in the collection's own order.
                foreach(var code in Case.AnalysisCodes)
                {
                    // Children are loaded first because the row label is read from code.Mapping.
                    LocalRepo.PopulateChildren(code);
                    dataRows.Add(new FormDataDisplay(code.Mapping.Label, code.Value, MaterialIcons.Instance.InformationOutline));
                }
            }
            
            // Removes the null placeholders and every row with null or empty text, so a case
            // without a fault code shows no Fault Code row; ToList fixes the result before it is
            // wrapped.
            return Task.FromResult<IEnumerable<FormDataDisplay>>(dataRows.Where(c => c != null && !string.IsNullOrEmpty(c.Text)).ToList());
        }

		public CaseAppointment Appointment
		{
			get { return _appointment; }
			set
			{
				// Equal values return early, so re-assigning the same appointment raises no change
				// events.
				if (Equals(_appointment, value)) return;
				_appointment = value;
                // Both of these are computed from Appointment and have no setters of their own, so
                // they are raised here.
                OnPropertyChanged(nameof(IsTimeBookingVisible));
                OnPropertyChanged(nameof(TimeBookingColor));
                OnPropertyChanged();
			}
		}

		public CaseModel Case
		{
			get { return _case; }
			set
			{
				if (Equals(_case, value)) return;
				_case = value;
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// The `== false` test against a nullable bool makes a null appointment give false rather
        /// than throw.
        /// </summary>
        public bool IsTimeBookingVisible => SMAppContext.Instance.GetSettingValue<bool>(AppSettings.UseStartStopTimeBooking) && Appointment?.IsComplete == false;

        /// <summary>
        /// Without an appointment, or with no status colour, the button falls back to the
        /// ObbezoGreen resource.
        /// </summary>
        public Color TimeBookingColor => Appointment?.ActiveTimeBookingColorStatus ?? (Color)Application.Current.Resources["ObbezoGreen"];

        public ICommand TimeBookingCommand
        {
            get
            {
                // A new coordinator is built on each run with the current appointment and unit of
                // work; if the update throws, the error handler gets the exception and the colour
                // is not refreshed.
                return new Command(async() =>
                {
                    try
                    {
                        var coordinator = new TimeTrackingCoordinator(Appointment, UoW);
                        await coordinator.UpdateCurrentTimeBooking();
                        OnPropertyChanged(nameof(TimeBookingColor));
                    }
                    catch(System.Exception ex)
                    {
                        ErrorHandler.HandleError(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Raises only the change notice, so the binding re-reads the appointment's current status
        /// colour.
        /// </summary>
        public void UpdateTimeBookingColor()
        {
            OnPropertyChanged(nameof(TimeBookingColor));
        }
    }
}
