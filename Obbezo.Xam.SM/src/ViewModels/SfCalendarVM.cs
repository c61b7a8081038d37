/*
 * Backs an appointment calendar. LoadData gathers work, travel and non-case appointments from the
 * local repository for the visible dates and wraps each in a Syncfusion ScheduleAppointment,
 * keeping the source object in RecurrenceId. Tapping an inline appointment in month view reads
 * RecurrenceId back and, for a case appointment, builds and shows its case page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Views;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class SfCalendarVM : Base.NavigationVM
    {

        IEnumerable<ScheduleAppointment> _Appointments;
        public IEnumerable<ScheduleAppointment> Appointments
        {
            get => _Appointments;
            set
            {
                if (Equals(_Appointments, value)) return;
                _Appointments = value;
                OnPropertyChanged();
            }
        }

        public ICommand MonthInlineAppointmentTappedCommand { get; }
        public SfCalendarVM( IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler ) : base( uow, repo, errorHandler )
        {
            Title = "Appointments";
            // The args are cast straight to MonthInlineAppointmentTappedEventArgs, so the command
            // expects only that event. Any CaseAppointment, ad hoc or not, opens CaseMasterPage at
            // the overview, and other kinds do nothing. The page is built first, then set as the
            // main page on the main thread.
            MonthInlineAppointmentTappedCommand = new Command( async (args) =>
            {
                if( (((MonthInlineAppointmentTappedEventArgs)args).Appointment as ScheduleAppointment) is ScheduleAppointment app )
                {
                    if (app.RecurrenceId is CaseAppointment ca)
                    {
                        var page = await CaseMasterPage.Create(ca, MenuType.Overview);
                        Device.BeginInvokeOnMainThread(() => App.SetMainPage(page));
                    }
                }
            });
        }
        /// <summary>
        /// Picks the page by type. An ad hoc work appointment opens AdHocCaseMasterPage, any other
        /// case appointment opens CaseMasterPage at the overview, and a non-case appointment does
        /// nothing. Anything else, null included, raises an alert. A case appointment whose Case is
        /// null throws inside LoadAction.
        /// </summary>
        async void OpenCaseAppointment(object item)
        {
            try
            {
                await LoadAction(async () =>
                {
                    if ( item is CaseAppointment && item != null )
                    {
                        var app = item as CaseAppointment;
                        if ( app.Case == null )
                        {
                            throw new Exception( $"Unable to find Case {app.CaseNumber}, it may be complete." );
                        }
                        // Completed only after the main page is set on the main thread, so the
                        // awaited LoadAction, with its Loading Appointment message, lasts until
                        // the page switch is done.
                        var completionSource = new TaskCompletionSource<bool>();
                        if( item is WorkAppointment wa && wa.AdHoc )
                        {
                            var page = await AdHocCaseMasterPage.Create(wa);
                            Device.BeginInvokeOnMainThread(() => { App.SetMainPage(page); completionSource.TrySetResult(true); });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () => { App.SetMainPage(await CaseMasterPage.Create((CaseAppointment)item, MenuType.Overview)); completionSource.TrySetResult(true); });
                        }
                        await completionSource.Task;
                    } else if ( item != null && item is NonCaseAppointment nca)
                    {

                    } else
                    {
                        MessagingService.Current.SendMessage( Models.Objects.Classes.CommonMessageKeys.DisplayAlert, new MessagingServiceAlert {
                            Message = $"Unexpected or empty item, type - {item?.GetType()}",
                            Cancel = "OK",
                            Title = "Error"
                        }  );
                    }
                }, "Loading Appointment" );                
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e);
            }
        }
        public ICommand BackCommand => new Command(async () => await PopAsync());
        public void LoadData(DateTime start, DateTime end)
        {
            // An appointment is loaded when it starts or ends within the visible dates, the last
            // of them whole.
            end = end.Date.AddDays(1).AddTicks(-1);
            // Work and travel appointments are matched on their booked times and loaded with
            // children; non-case appointments use Start and End and are loaded without. An
            // appointment that starts before start and ends after end passes neither test and is
            // left out.
            var cases = LocalRepo.QueryList<WorkAppointment>(c => (c.BookedStartTime >= start && c.BookedStartTime <= end) ||
                                                      (c.BookedEndTime >= start && c.BookedEndTime <= end), populateChildren: true).Cast<ISyncfusionAppointment>().ToList();
            cases.AddRange(LocalRepo.QueryList<TravelAppointment>(c => (c.BookedStartTime >= start && c.BookedStartTime <= end) ||
                                                      (c.BookedEndTime >= start && c.BookedEndTime <= end), populateChildren: true).Cast<ISyncfusionAppointment>().ToList());
            cases.AddRange(LocalRepo.QueryList<NonCaseAppointment>(c => (c.Start >= start && c.Start <= end) || (c.End >= start && c.End <= end)).Cast<ISyncfusionAppointment>().ToList());
            // All three kinds meet as ISyncfusionAppointment, whose From, To, EventName and
            // Description fill the schedule entry, and the source object goes in RecurrenceId for
            // the tap command. A new list is assigned each time, so Appointments always raises its
            // change.
            Appointments = cases.Select(c =>
            {
                return new ScheduleAppointment
                {
                    RecurrenceId = c,
                    StartTime = c.From,
                    EndTime = c.To,
                    Subject = c.EventName,
                    Notes = c.Description,
                };
            }).ToList();
        }
    }
}
