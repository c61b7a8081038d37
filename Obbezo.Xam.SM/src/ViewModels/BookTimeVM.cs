/*
 * Lets the user enter or correct the start and end of a time booking for an appointment, then
 * submit it. The constructor takes an existing booking or creates a new one with no start time.
 * LoadData must then run to set StartTime, EndTime and the caption texts from the booking's state.
 * Each change to either time raises change notices for the derived CalcTime, TimesEntered,
 * WarnForOver24h and CanSubmit values and for SubmitCommand, so bound views read them again.
 * Submitting writes the times back onto the booking and appointment, saves through the unit of
 * work, and returns to the case overview.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Extensions;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using Xamarin.Forms;


namespace Obbezo.Xam.SM.ViewModels
{
    public class BookTimeVM : NavigationVM
    {
        private CaseAppointment appointment;
        private AppointmentTimeBooking timeBooking;
        /// <summary>
        /// A null start or end means that time has not been entered, so CalcTime is blank and
        /// submission is blocked.
        /// </summary>
        private DateTime? start;
        private DateTime? end;
        private string staText;
        private string enText;

        /// <summary>
        /// A null booking means a new entry: the coordinator builds one for the appointment, and
        /// its start time is cleared.
        /// </summary>
        public BookTimeVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, CaseAppointment app, AppointmentTimeBooking timeBooking) : base(uow, repo, errorHandler)
        {
            Appointment = app;
            TimeBooking = timeBooking;
            if (TimeBooking == null)
            {
                TimeBooking = AppointmentCoordinator.CreateNewTimeBooking(Appointment);
                TimeBooking.StartTime = null;
            }
        }

        /// <summary>
        /// Call this before the view shows. A complete, non-estimate booking shows its stored
        /// times. An estimate keeps only the date of its start, and if it has an end, the end
        /// begins at the current time. Any other booking defaults to midnight today through now.
        /// Work appointments get on-site captions and other appointments get journey captions.
        /// </summary>
        public void LoadData()
        {
            if (TimeBooking.IsComplete && !TimeBooking.IsEstimate)
            {
                // Show Times Entered
                StartTime = TimeBooking.StartTime.Value;
                EndTime = TimeBooking.EndTime.Value;
            }
            else if (TimeBooking.IsEstimate)
            {
                if (TimeBooking.StartTime != null)
                {
                    // Date drops the time of day, so a start of 09:30 becomes 00:00 on the same
                    // day.
                    StartTime = TimeBooking.StartTime.Value.Date;
                }
                else
                {
                    StartTime = null;
                }

                if (TimeBooking.EndTime != null)
                {
                    EndTime = DateTime.Now;
                }
                else
                {
                    EndTime = null;
                }
            }
            else
            {
                // Default times
                StartTime = DateTime.Today;
                EndTime = DateTime.Now;
            }

            if (Appointment is WorkAppointment)
            {
                StartAtText = "Arrived On-Site At";
                EndAtText = "Left Site At";
            }
            else
            {
                StartAtText = "Started Journey At";
                EndAtText = "Completed Journey At";
            }
        }

        /// <summary>
        /// Blank until both times are set; otherwise it is end minus start, formatted by
        /// ToDisplayFormat.
        /// </summary>
        public string CalcTime
        {
            get
            {
                // If no end time, show nothing for time
                if (!EndTime.HasValue || !StartTime.HasValue)
                {
                    return "";
                }

                return (EndTime.Value - StartTime.Value).ToDisplayFormat(true);
            }
        }

        public CaseAppointment Appointment
        {
            get => appointment;
            set
            {
                if (Equals(appointment, value))
                {
                    return;
                }

                appointment = value;
                OnPropertyChanged(nameof(Appointment));
            }
        }

        public AppointmentTimeBooking TimeBooking
        {
            get => timeBooking;
            set
            {
                if (Equals(timeBooking, value))
                {
                    return;
                }

                timeBooking = value;
                OnPropertyChanged(nameof(TimeBooking));
            }
        }

        public DateTime? StartTime
        {
            get => start;
            set
            {
                // An equal value returns early so no notices fire; the derived properties are
                // notified before StartTime itself.
                if (start == value)
                {
                    return;
                }

                start = value;
                OnPropertyChanged(nameof(CalcTime));
                OnPropertyChanged(nameof(TimesEntered));
                OnPropertyChanged(nameof(WarnForOver24h));
                OnPropertyChanged(nameof(CanSubmit));
                // SubmitCommand builds a new command on every read, so this notice makes bindings
                // fetch one whose CanExecute reflects the new times.
                OnPropertyChanged(nameof(SubmitCommand));
                OnPropertyChanged(nameof(StartTime));
            }
        }

        public DateTime? EndTime
        {
            get => end;
            set
            {
                if (end == value)
                {
                    return;
                }

                end = value;
                OnPropertyChanged(nameof(CalcTime));
                OnPropertyChanged(nameof(TimesEntered));
                OnPropertyChanged(nameof(WarnForOver24h));
                OnPropertyChanged(nameof(CanSubmit));
                OnPropertyChanged(nameof(SubmitCommand));
                OnPropertyChanged(nameof(EndTime));
            }
        }

        public string StartAtText
        {
            get => staText;
            set
            {
                if (string.Equals(staText, value, StringComparison.Ordinal))
                {
                    return;
                }

                staText = value;
                OnPropertyChanged(nameof(StartAtText));
            }
        }

        public string EndAtText
        {
            get => enText;
            set
            {
                if (string.Equals(enText, value, StringComparison.Ordinal))
                {
                    return;
                }

                enText = value;
                OnPropertyChanged(nameof(EndAtText));
            }
        }

        /// <summary>
        /// End must be strictly later than start; equal times count as not entered.
        /// </summary>
        public bool TimesEntered => StartTime != null && EndTime != null && EndTime > StartTime;

        /// <summary>
        /// Example: a start at 08:00 and an end at 09:00 the next day is 25 hours, and 08:00 plus
        /// 24 hours is before 09:00, so this is true. Exactly 24 hours is not less-than, so it
        /// gives no warning.
        /// </summary>
        public bool WarnForOver24h => TimesEntered && StartTime.Value.AddHours(24) < EndTime.Value;

        /// <summary>
        /// A span over 24 hours blocks submission even though both times are valid.
        /// </summary>
        public bool CanSubmit => TimesEntered && !WarnForOver24h;

        public ICommand SubmitCommand => new RelayCommand(async () =>
        {
            try
            {
                // The edited values are copied onto the booking only here, so leaving the page
                // without submitting leaves the booking unchanged. Clearing IsEstimate makes
                // LoadData show the stored times next time.
                TimeBooking.StartTime = StartTime;
                TimeBooking.EndTime = EndTime;
                TimeBooking.IsEstimate = false;
                // The appointment's actual end follows the booking's end and is saved in the same
                // BookTime call.
                Appointment.ActualEndTime = EndTime;
                await LoadAction(async () => await UoW.BookTime(Appointment, TimeBooking), "Submitting Time Booking");

                // Remove this view to stop people from going back to the modify time screen
                if (TimeBooking.EndTime != null)
                {
                    // Pop only when a page lies below this one, because the root page cannot be
                    // popped.
                    if (_Navigation.NavigationStack.Count > 1)
                    {
                        await PopAsync();
                    }

                    // Reload the VM to load the new details (from local storage)
                    MessagingCenter.Instance.Send(new CaseNavigationRequest(MenuType.Overview, Appointment.ObbezoAppointmentID), "ChangeCaseView");
                }
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e);
            }
        }, () => CanSubmit, this);

        /// <summary>
        /// Matches the constructor's last two parameters, so a caller supplies only the appointment
        /// and booking.
        /// </summary>
        public delegate BookTimeVM Factory(CaseAppointment app, AppointmentTimeBooking timeBooking);
    }
}
