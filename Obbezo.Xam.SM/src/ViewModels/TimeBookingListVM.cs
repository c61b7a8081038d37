/*
 * Lists an appointment's time bookings in at most two groups, active ones ahead of completed ones,
 * and opens an entry page for a new or a chosen booking. LoadDataInternal decides whether a new
 * booking may be added, caches the start/stop time-booking setting, loads the appointment's
 * children and builds the groups. The cached setting picks the page that both commands push, so
 * the commands rely on a load having run first. Billed bookings can't be opened. The time booking
 * button works as on the case overview screen.
 */
using FormsToolkit;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.UICoordinators;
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
    public class TimeBookingListVM : GroupedListWithSearchVM<AppointmentTimeBookingGroup, AppointmentTimeBooking>
    {
        public delegate TimeBookingListVM Factory(CaseAppointment app);

		#region Props
		private CaseAppointment Appointment;
        /// <summary>
        /// Read only in LoadDataInternal; until a load has run it is false, and both commands push
        /// BookTimePage.
        /// </summary>
        private bool UseStartStopTimeBooking;
        public bool CanCreateNewTimeBooking { get => _canCreateNewTimeBooking; set => SetProperty(ref _canCreateNewTimeBooking, value); }
        private bool _canCreateNewTimeBooking;

        public override string LoadingMessage { get { return "Loading Time Bookings"; } }

        #endregion

        public TimeBookingListVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, CaseAppointment app) : base(uow, repo, errorHandler)
        {
            Appointment = app;
        }

        protected override Task<IEnumerable<AppointmentTimeBookingGroup>> LoadDataInternal()
        {
            // A new booking is allowed only when the appointment is neither complete nor being
            // attended.
            if (Appointment.IsComplete)
            {
                CanCreateNewTimeBooking = false;
            }
            else
            {
                CanCreateNewTimeBooking = !Appointment.IsAttending;
            }

            UseStartStopTimeBooking = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.UseStartStopTimeBooking);
            // Loads the appointment's children, which supplies the AppointmentTimeBookings grouped
            // below.
            LocalRepo.PopulateChildren(Appointment);

            // Grouping on IsComplete gives at most two groups. Each group is created with the
            // negated key as its active flag, so incomplete bookings form the active group.
            // Bookings inside a group are ordered by StartTime. Ordering by !IsActive puts the
            // active group first, because false sorts before true.
            var times = Appointment.AppointmentTimeBookings
                .GroupBy(c => c.IsComplete).Select(c =>
            {
                var group = new AppointmentTimeBookingGroup(!c.Key);
                group.Reset(c.OrderBy(d => d.StartTime), false);
                return group;
            }).OrderBy((c) => !c.IsActive);

            // Refreshes the button colour after the children are loaded.
            UpdateTimeBookingColor();

            // The grouping query is deferred, so it is evaluated when the result is first
            // enumerated.
            return Task.FromResult<IEnumerable<AppointmentTimeBookingGroup>>(times);
        }

        public ICommand NewTimeBookingCommand
        {
            get
            {
                return new Command (async () =>
                {
                    try
                    {
                        // Completion is checked again when the command runs, because the
                        // appointment can change after the last load.
                        if (Appointment.IsComplete)
                        {
                            RequestAlert("Adding Time Disallowed", "This item has been completed and cannot be amended.", "OK");
                            return;
                        }
                        if (UseStartStopTimeBooking)
                        {
                            // A null booking makes the page create a new booking instead of
                            // editing one.
                            await PushAsync(new TrackTimePage(Appointment, null));
                        }
                        else
                        {
                            await PushAsync(new BookTimePage(Appointment, null));
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.HandleError(ex);
                    }
                });
            }
        }

        public override ICommand ItemSelectedCommand
        {
            get
            {
                return new Command<object>(async (object item) =>
                {
                    try
                    {
                        // Anything that is not an AppointmentTimeBooking, such as a null item, is
                        // silently ignored.
                        var time = item as AppointmentTimeBooking;
                        if (time == null) return;
                        // Billed bookings are refused with an error sound; completion of the
                        // appointment is not checked on this path.
                        if (time.IsBilled)
                        {
                            RequestAlert("Editing Disallowed", "This item has been billed and cannot be amended.", "OK", SMSoundPlayer.Sounds.Error);
                            return;
                        }
                        if (UseStartStopTimeBooking)
                        {
                            await PushAsync(new TrackTimePage(Appointment, time));
                        }
                        else
                        {
                            await PushAsync(new BookTimePage(Appointment, item as AppointmentTimeBooking));
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.HandleError(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Visible only when start/stop time booking is enabled and the appointment exists and is
        /// not complete.
        /// </summary>
        public bool IsTimeBookingVisible => SMAppContext.Instance.GetSettingValue<bool>(AppSettings.UseStartStopTimeBooking) && Appointment?.IsComplete == false;

        /// <summary>
        /// Falls back to the ObbezoGreen resource when there is no appointment or no status colour.
        /// </summary>
        public Color TimeBookingColor => Appointment?.ActiveTimeBookingColorStatus ?? (Color)Application.Current.Resources["ObbezoGreen"];

        public ICommand TimeBookingCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // A fresh coordinator is built on each run; the colour is refreshed only
                        // if the update completes without throwing.
                        var coordinator = new TimeTrackingCoordinator(Appointment, UoW);
                        await coordinator.UpdateCurrentTimeBooking(); 
                        OnPropertyChanged(nameof(TimeBookingColor));
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.HandleError(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Raises only the change notice so the binding re-reads the appointment's colour.
        /// </summary>
        public void UpdateTimeBookingColor()
        {
            OnPropertyChanged(nameof(TimeBookingColor));
        }
    }
}
