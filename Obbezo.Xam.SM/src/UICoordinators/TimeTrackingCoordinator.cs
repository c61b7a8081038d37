/*
 * Starts and stops time recording for the signed-in user on one case appointment. The constructor
 * resolves which booking is current, and UpdateCurrentTimeBooking acts as a toggle that calls
 * StartTime or EndTime depending on that booking's state. Both stamp DateTime.Now on the shared
 * _currentTimeBooking, persist it through the unit of work's BookTime and show a toast. EndTime
 * clears the current booking, so the next toggle looks one up, or creates one, again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.UICoordinators
{
    public class TimeTrackingCoordinator
    {
        private CaseAppointment _caseAppointment;
        private AppointmentTimeBooking _currentTimeBooking;
        private IUnitOfWork _uow;
        string CANCEL_confirm = "No";

        /// <summary>
        /// _caseAppointment must be set before GetActiveTimeBooking runs, since the lookup reads
        /// its bookings; the lookup also assigns _currentTimeBooking itself.
        /// </summary>
        public TimeTrackingCoordinator(CaseAppointment CaseAppointment, IUnitOfWork uow)
        {
            _caseAppointment = CaseAppointment;
            _currentTimeBooking = GetActiveTimeBooking();
            _uow = uow;
        }

        /// <summary>
        /// Picks the first estimate booking that lists the current user, then the first incomplete
        /// one for that user, and otherwise creates a new booking; the result is stored in
        /// _currentTimeBooking as well as returned.
        /// </summary>
        public AppointmentTimeBooking GetActiveTimeBooking()
        {
            var userID = SMAppContext.Instance.CurrentUserLogin.UserID;

            _currentTimeBooking = _caseAppointment.AppointmentTimeBookings.FirstOrDefault(c => c.IsEstimate && c.ObbezoEmployeeIDs.Contains(userID));
            if (_currentTimeBooking == null)
            {
                _currentTimeBooking = _caseAppointment.AppointmentTimeBookings.FirstOrDefault(c => !c.IsComplete && c.ObbezoEmployeeIDs.Contains(userID));
            }

            if (_currentTimeBooking == null)
            {
                CreateNewTimeBooking();
            }

            return _currentTimeBooking;
        }

        private void CreateNewTimeBooking()
        {
            // StartTime is cleared so the new booking counts as not yet started and the next
            // toggle starts it.
            _currentTimeBooking = AppointmentCoordinator.CreateNewTimeBooking(_caseAppointment);
            _currentTimeBooking.StartTime = null;
        }

        public async Task UpdateCurrentTimeBooking()
        {
            if (_currentTimeBooking == null)
            {
                _currentTimeBooking = GetActiveTimeBooking();
            }

            // && binds tighter than ||, so this starts when the booking is an estimate whose
            // actual start was never entered, or when it has no start time at all. For example, an
            // estimate with a planned start but no actual start is started, while a non-estimate
            // that is already started is ended.
            if (_currentTimeBooking.IsEstimate && !_currentTimeBooking.ActualStartTimeEntered || !_currentTimeBooking.StartTime.HasValue)
            {
                await StartTime();
            }
            else
            {
                await EndTime();
            }

        }

        public async Task StartTime()
        {
            try
            {
                _currentTimeBooking.StartTime = DateTime.Now;
                _currentTimeBooking.ActualStartTimeEntered = true;
                // The callback passed to BookTime sends work appointments to the time tracker view
                // and other appointments to the overview, then shows the started toast.
                await _uow.BookTime(_caseAppointment, _currentTimeBooking, async () =>
                {
                    if (_caseAppointment is WorkAppointment)
                    {
                        //After Start, send the user to the Time Tracker in the App. 
                        MessagingCenter.Instance.Send(new CaseNavigationRequest(MenuType.TrackTime, _caseAppointment.ObbezoAppointmentID), "ChangeCaseView");
                    }
                    else
                    {
                        //After Start, send the user to the Questions Tracker in the App. 
                        MessagingCenter.Instance.Send(new CaseNavigationRequest(MenuType.Overview, _caseAppointment.ObbezoAppointmentID), "ChangeCaseView");
                    }


                    MessagingService.Current.SendMessage("DisplayToast",
                        new ToastRequest(ToastRequest.ToastType.Info,
                            "Time Recording", "Time started", ToastRequest.ToastLength.SuperShort));
                });
            }
            catch
            {
                throw;
            }
        }

        private String CONTINUE_confirm
        {
            get
            {
                return "Yes";
            }
        }

        /// <summary>
        /// Shows a Yes/No question titled with the message and completes with the user's boolean
        /// answer once OnCompleted fires.
        /// </summary>
        private async Task<Boolean> PromptForConfirm(CaseAppointment appointment, string message)
        {
            var completionSource = new TaskCompletionSource<bool>();

            MessagingService.Current.SendMessage("DisplayQuestion",
                new MessagingServiceQuestion()
                {
                    Positive = CONTINUE_confirm,
                    Negative = CANCEL_confirm,
                    Title = message,
                    OnCompleted = (result) =>
                    {
                        completionSource.TrySetResult(result);
                    }
                });

            return await completionSource.Task;
        }

        public async Task EndTime()
        {
            try
            {
                _currentTimeBooking.EndTime = DateTime.Now;
                _currentTimeBooking.ActualEndTimeEntered = true;
                // Clearing IsEstimate keeps this booking from matching the estimate lookup in
                // GetActiveTimeBooking later; the end time is also copied to the appointment's
                // actual end.
                _currentTimeBooking.IsEstimate = false;
                _caseAppointment.ActualEndTime = _currentTimeBooking.EndTime;

                await _uow.BookTime(_caseAppointment, _currentTimeBooking, null);
                // Reset only after BookTime succeeds, so the next UpdateCurrentTimeBooking
                // resolves a fresh booking; if BookTime throws, this booking stays current.
                _currentTimeBooking = null;
                MessagingService.Current.SendMessage("DisplayToast",
                    new ToastRequest(
                        ToastRequest.ToastType.Info, "Time Recording", "Time ended", ToastRequest.ToastLength.SuperShort));
            }
            catch
            {
                throw;
            }
        }

    }
}
