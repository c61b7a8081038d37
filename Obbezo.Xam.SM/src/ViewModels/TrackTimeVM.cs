/*
 * Records the start and end of an appointment as a time booking, using the current device time
 * when the user taps start or end. LoadData must run before either command: it creates a booking
 * when none was passed in, copies its times into StartTime and EndTime, and picks labels by
 * appointment type. Each command writes the new time to both this view model and the booking. It
 * asks for confirmation when it would overwrite an existing time and books the time through the
 * unit of work. It then pops the page and can send a case navigation message over MessagingCenter.
 */
using FormsToolkit;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Extensions;
using Obbezo.Xam.SM.Models.Constants;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class TrackTimeVM : NavigationVM
    {
        /// <summary>
        /// The booking may be null; LoadData then creates one for the appointment.
        /// </summary>
        public delegate TrackTimeVM Factory(CaseAppointment app, AppointmentTimeBooking timeBooking);

        public TrackTimeVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, CaseAppointment app, AppointmentTimeBooking timeBooking) : base(uow, repo, errorHandler)
        {
            Appointment = app;
            TimeBooking = timeBooking;
        }

        #region Properties
        CaseAppointment _Appointment;

        public CaseAppointment Appointment
        {
            get { return _Appointment; }
            set
            {
                if (Equals(_Appointment, value)) return;
                _Appointment = value;
                OnPropertyChanged(nameof(Appointment));
            }
        }

        AppointmentTimeBooking _TimeBooking;

        public AppointmentTimeBooking TimeBooking
        {
            get { return _TimeBooking; }
            set
            {
                if (Equals(_TimeBooking, value)) return;
                _TimeBooking = value;
                OnPropertyChanged(nameof(TimeBooking));
            }
        }

        public string CalcTime
        {
            // Empty until both times are set; otherwise the span of end minus start is formatted
            // by ToDisplayFormat. An end earlier than the start gives a negative span here, and
            // CanSubmit returns false for that case.
            get { return StartTime == null || EndTime == null ? "" : (EndTime.Value - StartTime.Value).ToDisplayFormat(true); }
        }

        DateTime? _StartTime;

        public DateTime? StartTime
        {
            get { return _StartTime; }
            set
            {
                if (Equals(_StartTime, value)) return;
                // CalcTime, the start flags and CanSubmit are computed from this value, so each is
                // re-announced before StartTime itself.
                _StartTime = value;
                OnPropertyChanged(nameof(CalcTime));
                OnPropertyChanged(nameof(HasStarted));
                OnPropertyChanged(nameof(HasStartedButNotEnded));
                OnPropertyChanged(nameof(CanSubmit));
                OnPropertyChanged(nameof(StartTime));
            }
        }

        public bool HasStarted => StartTime != null;

        /// <summary>
        /// True from the start tap until an end time exists.
        /// </summary>
        public bool HasStartedButNotEnded => StartTime != null && EndTime == null;
        

        DateTime? _EndTime;

        public DateTime? EndTime
        {
            get { return _EndTime; }
            set
            {
                if (Equals(_EndTime, value)) return;
                // Every computed property that reads EndTime is re-announced here, along with
                // EndTime itself.
                _EndTime = value; 
                OnPropertyChanged(nameof(CalcTime));
                OnPropertyChanged(nameof(HasStartedButNotEnded));
                OnPropertyChanged(nameof(HasEnded));
                OnPropertyChanged(nameof(CanSubmit));
                OnPropertyChanged(nameof(EndTime));
            }
        }

        public bool HasEnded => EndTime != null;

        string _StartAtText;

        public string StartAtText
        {
            get { return _StartAtText; }
            set
            {
                if (string.Equals(_StartAtText, value)) return;
                _StartAtText = value;
                OnPropertyChanged(nameof(StartAtText));
            }
        }

        string _EndAtText;

        public string EndAtText
        {
            get { return _EndAtText; }
            set
            {
                if (string.Equals(_EndAtText, value)) return;
                _EndAtText = value;
                OnPropertyChanged(nameof(EndAtText));
            }
        }

        public bool CanSubmit
        {
            get
            {
                // Requires both times and a strictly later end. For example, 09:00 to 10:30
                // passes, while equal times or a missing end give false.
                if (EndTime.HasValue && StartTime.HasValue)
                {
                    return EndTime.Value > StartTime.Value;
                }

                return false;
            }
        }
        #endregion

        public void LoadData()
        {
            // A fresh booking's start is cleared so the page opens as not started, whatever
            // CreateNewTimeBooking filled in.
            if (TimeBooking == null)
            {
                TimeBooking = AppointmentCoordinator.CreateNewTimeBooking(Appointment);
                TimeBooking.StartTime = null;
            }

            StartTime = TimeBooking.StartTime;
            EndTime = TimeBooking.EndTime;

            // A WorkAppointment gets arrival and departure labels; every other appointment type
            // gets journey labels.
            if (Appointment is WorkAppointment)
            {
                StartAtText = "Arrival";
                EndAtText = "Departure";
            }
            else
            {
                StartAtText = "Journey Start";
                EndAtText = "Journey End";
            }
        }

       

        #region Commands
        public ICommand StartCommand => new Command(async () =>
               {
                   try
                   {
                       bool confirm = true;
                       // Captured once, in local time, so the prompt and the stored value show the
                       // same instant.
                       var updateValue = DateTime.Now;

                       // A prompt appears only when the booking already has a start; the first
                       // start is recorded without asking.
                       if (TimeBooking.StartTime != null)
                            confirm = await RequestYesNo("Confirm", "Are you sure you want to update the start time from " + TimeBooking.StartTime.Value.ToString("MM/dd H:mm") + " to " + updateValue.ToString("MM/dd H:mm"));

                       if (confirm)
                       {
                           // The view model's value is set first and then copied into the booking,
                           // so both hold the same time before BookTime runs.
                           StartTime = updateValue;
                           TimeBooking.StartTime = StartTime;

                           await LoadAction(async () =>
                           {
                               await UoW.BookTime(Appointment, TimeBooking, async () =>
                               {
                                    //Go back to dashboard
                                    if (_Navigation.NavigationStack.Count > 1)
                                        await PopAsync();

                                   // This runs in BookTime's completion callback, after the
                                   // optional pop. A WorkAppointment sends the case view to the
                                   // Equipment menu and any other type sends it to Overview, both
                                   // keyed by the appointment ID.
                                   if (Appointment is WorkAppointment)
                                       MessagingCenter.Instance.Send(new CaseNavigationRequest(MenuType.Equipment, Appointment.ObbezoAppointmentID), Constants.ChangeCaseView);
                                   else
                                       MessagingCenter.Instance.Send(new CaseNavigationRequest(MenuType.Overview, Appointment.ObbezoAppointmentID), Constants.ChangeCaseView);
                               });
                           }, "Submitting Appointment Start");
                       }
                   }
                   catch(Exception e)
                   {
                       ErrorHandler.HandleError(e);
                   }
               });

        public ICommand EndCommand => new Command(async () =>
        {
            try
            {
                bool confirm = true;
                bool update = false;

                var updateValue = DateTime.Now;

                // An existing end time marks this as an update, which both triggers the prompt and
                // later suppresses the navigation message.
                if (TimeBooking.EndTime != null)
                {
                    update = true;
                    confirm = await RequestYesNo("Confirm",  "Are you sure you want to update the end time from " + TimeBooking.EndTime.Value.ToString("MM/dd H:mm") + " to " + updateValue.ToString("MM/dd H:mm"));
                }

                if (confirm)
                {
                    EndTime = updateValue;
                    TimeBooking.EndTime = EndTime;

                    // Recording an actual end time clears the estimate flag on the booking.
                    if (TimeBooking.IsEstimate)
                        TimeBooking.IsEstimate = false;

                    // Unlike StartCommand, this passes no completion callback to BookTime; the pop
                    // and the message follow after LoadAction returns.
                    await LoadAction(async () =>
                    {
                        await UoW.BookTime(Appointment, TimeBooking);
                    }, "Submitting Appointment Start");

                    //Go back to dashboard
                    if (_Navigation.NavigationStack.Count > 1)
                        await PopAsync();
                    
                    // Only the first end time sends the case view to the Contact menu; changing an
                    // existing end only leaves the page.
                    if (!update)
                        MessagingCenter.Instance.Send(new CaseNavigationRequest(MenuType.Contact, Appointment.ObbezoAppointmentID), Constants.ChangeCaseView);
                }
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e);
            }
        });

        #endregion
    }
}
