/*
 * Handles the end of a user activity and what comes next: closing the current time booking or
 * break, asking what to do next, then booking time or navigating. EndActivity finds the booking
 * and appointment behind a UserActivity through GetTimeBooking and can ask for confirmation first.
 * It then closes the booking through the unit of work, or stamps an end on the activity, and hands
 * over to NextAction. NextAction asks for Continue, Break or End Day, and then starts a break,
 * ends the day, or links travel and work appointments by booking time and opening the case page.
 * Prompts are sent as FormsToolkit messages and awaited through TaskCompletionSource objects that
 * their callbacks complete, and the running activity is shared through
 * SMAppContext.Instance.CurrentUserActivity.
 */
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Activities;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.UoW;
using Obbezo.Xam.SM.Views;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.UICoordinators
{
    public class ActivityUICoordinator : Obbezo.Xam.SM.Models.Interfaces.IActivityUICoordinator
    {
        /// <summary>
        /// The choices that PromptForNextAction can produce; each selected label maps to exactly
        /// one of these values, and NextAction acts on it.
        /// </summary>
        public enum NextActivityState
        {
            Continue,
            Break,
            Cancel,
            EndDay
        }
        CaseMenuCoordinator CaseMenuCoordinator;

        /// <summary>
        /// These labels are shown in the next-activity prompt and also matched in its callback
        /// switch, so editing one text changes both sides together.
        /// </summary>
        const string APPOINTMENT = "Continue (Appointments)";
        const string BREAK = "Break";
        const string END_OF_DAY = "End Day";
        const string CANCEL = "Cancel";
        /// <summary>
        /// Button texts for the yes/no prompt in PromptForConfirm; its bool result decides whether
        /// EndActivity goes on.
        /// </summary>
        string CANCEL_confirm = "No";
        string CONTINUE_confirm { get { return "Yes"; } }

        ILocalRepository LocalRepo { get; set; }
        
        Models.Interfaces.IUnitOfWork UoW { get; set; }

        /// <summary>
        /// The repository and unit of work are injected, but CaseMenuCoordinator is resolved from
        /// the application's Autofac container at construction, so that container must be built
        /// before this coordinator is created.
        /// </summary>
        public ActivityUICoordinator(ILocalRepository localRepo, Models.Interfaces.IUnitOfWork uow)
        {
            this.LocalRepo = localRepo;
            this.UoW = uow;
            CaseMenuCoordinator = Models.AppContainer.Container.Resolve<CaseMenuCoordinator>();
        }

        /// <summary>
        /// Opens the case page in its Overview view for the appointment behind an activity; when no
        /// booking or appointment is found, for example for a break, nothing happens.
        /// </summary>
        public async System.Threading.Tasks.Task ShowActivityDetails(Models.Objects.Activities.UserActivity userActivity)
        {
            var bookingDetails = GetTimeBooking(userActivity);
            if (bookingDetails != null && bookingDetails.Item1 != null)
            {
                App.SetMainPage(await CaseMasterPage.Create(bookingDetails.Item1, Models.Objects.Infrastructure.MenuType.Overview));
            }
        }

        /// <summary>
        /// Finds the booking whose TimeBookingID equals the activity's ForeignID, then loads the
        /// work or travel appointment with the booking's ObbezoAppointmentID, depending on the
        /// activity type. Returns null when no booking exists or the type is neither Work nor a
        /// travel type; Item1 can still be null when the booking exists but no matching appointment
        /// is stored.
        /// </summary>
        Tuple<CaseAppointment, AppointmentTimeBooking> GetTimeBooking(UserActivity userActivity)
        {
            AppointmentTimeBooking timeBooking = LocalRepo.SingleOrDefault<AppointmentTimeBooking>(c => c.TimeBookingID == userActivity.ForeignID);
            if (timeBooking == null)
            {
                return null;
            }
            switch (userActivity.ActivityType)
            {
                
                case Models.Objects.Activities.ActivityTypes.Work :
                    return new Tuple<CaseAppointment, AppointmentTimeBooking>(LocalRepo.SingleOrDefault<WorkAppointment>(c => c.ObbezoAppointmentID == timeBooking.ObbezoAppointmentID, true), timeBooking);
                // Travel in either direction uses one lookup, because both directions are stored
                // as TravelAppointment.
                case Models.Objects.Activities.ActivityTypes.TravelFrom:
                case Models.Objects.Activities.ActivityTypes.TravelTo:
                    return new Tuple<CaseAppointment, AppointmentTimeBooking>(LocalRepo.SingleOrDefault<TravelAppointment>(c => c.ObbezoAppointmentID == timeBooking.ObbezoAppointmentID, true), timeBooking);

            }
            return null;

        }

        /// <summary>
        /// Handles prompts and updates relating to what the user should do next
        /// </summary>
        /// <param name="appointment">Current appointment</param>
        public async System.Threading.Tasks.Task NextAction(CaseAppointment appointment = null)
        {
            // Set whenever one of the appointment branches takes care of booking or navigation
            // itself; if it stays false, the user lands on the appointments list.
            bool nextActionHandled = false;
            var nextActivityResult = await PromptForNextAction();
            switch (nextActivityResult)
            {
                case NextActivityState.EndDay:
                    EndDay();
                    break;
                case NextActivityState.Break:
                    StartBreak();
                    break;
                case NextActivityState.Continue:
                    // Only outbound travel is linked onward: after travelling to a job, time moves
                    // to the parent work appointment. Inbound travel or a null appointment falls
                    // through to the appointments list.
                    if (appointment != null && appointment.AppointmentType == AppointmentType.Travel)
                    {
                        TravelAppointment travelAppointment = appointment as TravelAppointment;
                        if (travelAppointment.IsOutbound)
                        {
                            WorkAppointment parentAppoinment = LocalRepo.SingleOrDefault<WorkAppointment>(c => c.ObbezoAppointmentID == travelAppointment.ParentAppointmentID);
                            if (parentAppoinment != null)
                            {
                                nextActionHandled = true;
                                // When CaseMenuCoordinator returns a value for Depart, the user is
                                // sent to the parent's case page with that menu item; otherwise a
                                // new booking is started on the parent work appointment and the
                                // page does not change.
                                var existingWorkPage = CaseMenuCoordinator.GetMenuItem(CaseMenuCoordinator.ChangeableCaseMenuActions.Depart);
                                if (existingWorkPage.HasValue)
                                    await NavigateToCasePage(parentAppoinment, existingWorkPage.Value); // Back to parent appointment and make it activity
                                else
                                {
                                    AppointmentTimeBooking newTimeBooking = AppointmentCoordinator.CreateNewTimeBooking(parentAppoinment);
                                    await UoW.BookTime(parentAppoinment, newTimeBooking);
                                }
                            }
                            else
                            {
                                // A travel record whose parent work appointment is not in the
                                // local store ends the flow with an exception instead of a return
                                // to the list.
                                throw new Exception(String.Format("Couldn't find appointment with ID {0}", travelAppointment.ParentAppointmentID));
                            }
                        }
                    }
                    else if(appointment != null && appointment.AppointmentType == AppointmentType.Work)
                    {
                        // After work ends, the inbound travel leg stored for that work
                        // appointment, if there is one, gets a new booking, and the user is then
                        // taken to the work case's TrackTime view.
                        nextActionHandled = true;
                        TravelAppointment inboundTravel = LocalRepo.SingleOrDefault<TravelAppointment>(c=>c.ParentAppointmentID == appointment.ObbezoAppointmentID && c.IsOutbound == false);
                        if(inboundTravel != null && nextActivityResult == NextActivityState.Continue)
                        {
                            AppointmentTimeBooking newTimeBooking = AppointmentCoordinator.CreateNewTimeBooking(inboundTravel);
                            await UoW.BookTime(inboundTravel, newTimeBooking);
                        }
                        await NavigateToCasePage(appointment, Models.Objects.Infrastructure.MenuType.TrackTime);
                    }
                    if (!nextActionHandled)
                    {
                        NavigateToAppointmentsList();
                    }
                    break;
                default:
                    // Cancel dismisses the prompt and does nothing more.
                    break;

            }
        }

        public async Task EndActivity(UserActivity currentActivity, bool promptForConfirm)
        {
            // Get appointment/booking if activity is appointment, setup end time to present to prompt
            var timeBookingResult = GetTimeBooking(currentActivity) ?? new Tuple<CaseAppointment, AppointmentTimeBooking>(null, null);
            // Defaults to ending without asking; when promptForConfirm is set, a No answer leaves
            // the booking or break open and skips the next-action prompt.
            bool continueEnd = true;
            if (promptForConfirm)
            {
                continueEnd = await PromptForConfirm(timeBookingResult.Item1);
            }

            if (continueEnd)
            {
                // If booking, close booking. all booking actions will call the UoW to do updates with added history and concurrency token check
                if (timeBookingResult.Item2 != null)
                {
                    // The booking is closed at the current local time and saved together with its
                    // appointment through the unit of work; Item1 may be null here if the
                    // appointment lookup found nothing.
                    timeBookingResult.Item2.EndTime = DateTime.Now;
                    await UoW.BookTime(timeBookingResult.Item1, timeBookingResult.Item2);
                }
                else
                {
                    // No booking active, assume break and update activity when break ended (Not initiated in endday)
                    LocalRepo.CreateUpdateRecord<Models.Objects.Activities.UserActivity>(c => c.ID == currentActivity.ID, item =>
                    {
                        item.End = DateTime.Now;
                    });
                    // Clearing the shared current activity records that no break or activity is
                    // running any more.
                    SMAppContext.Instance.CurrentUserActivity = null;
                }

                // The next-action prompt is shown only when the user agreed to end the activity.
                await NextAction(timeBookingResult.Item1);
            }
        }

        /// <summary>
        /// Asks a yes/no question worded by appointment kind: travel and work get their own text,
        /// while a null appointment or any other type is asked about a break. The task finishes
        /// only when the dialog's callback runs, and TrySetResult keeps a repeated callback from
        /// throwing.
        /// </summary>
        async Task<bool> PromptForConfirm(CaseAppointment appointment)
        {
            var completionSource = new TaskCompletionSource<bool>();
            string confirmQuestion = "";
            if (appointment == null)
            {
                confirmQuestion = "Have you finished your break?";
            }
            else if (appointment.AppointmentType == AppointmentType.Travel)
            {
                confirmQuestion = "Have you finished travelling?";
            }
            else if (appointment.AppointmentType == AppointmentType.Work)
            {
                confirmQuestion = "Have you finished your current work?";
            }
            else
            {
                confirmQuestion = "Have you finished your break?";
            }

            FormsToolkit.MessagingService.Current.SendMessage("DisplayQuestion",
                new FormsToolkit.MessagingServiceQuestion
                {
                    Positive = CONTINUE_confirm,
                    Negative = CANCEL_confirm,
                    Title = confirmQuestion,
                    OnCompleted = (result) =>
                    {
                        completionSource.TrySetResult(result);
                    }
                });

            return await completionSource.Task;
        }

        /// <summary>
        /// Shows the blocking next-activity choice and turns the selected label into a
        /// NextActivityState. END_OF_DAY and any other text, including null, reach the default
        /// branch and yield EndDay.
        /// </summary>
        async Task<NextActivityState> PromptForNextAction()
        {
            var completionSource = new TaskCompletionSource<NextActivityState>();
            FormsToolkit.MessagingService.Current.SendMessage("DisplayBlockingQuestion",
                new FormsToolkit.MessagingServiceChoice
                {
                     Items = new string[] { APPOINTMENT, BREAK, END_OF_DAY},
                     Cancel = CANCEL,
                     Title = "Next Activity",
                     OnCompleted = (result) =>
                     {
                         switch (result)
                         {
                             case APPOINTMENT:
                                 completionSource.TrySetResult(NextActivityState.Continue);
                                 break;

                             case BREAK:
                                 completionSource.TrySetResult(NextActivityState.Break);
                                 break;

                             case CANCEL:
                                 completionSource.TrySetResult(NextActivityState.Cancel);
                                 break;

                             // Anything else is treated as ending the day.
                             default:
                                 completionSource.TrySetResult(NextActivityState.EndDay);
                                 break;
                         }
                         
                     }
                });
            return await completionSource.Task;
        }

        private void NavigateToAppointmentsList()
        {
            App.SetMainPage(new AppMasterPage(Models.Objects.Infrastructure.MenuType.Appointments));
        }

        /// <summary>
        /// Clears the running activity and returns to the appointments list; nothing is written to
        /// the repository for the end of the day.
        /// </summary>
        private void EndDay()
        {
            // CLEAR LOCAL VARIABLES
            SMAppContext.Instance.CurrentUserActivity = null;
            App.SetMainPage(new AppMasterPage(Models.Objects.Infrastructure.MenuType.Appointments));
        }

        /// <summary>
        /// Inserts an open Break activity with Start set and no End, makes it the current activity
        /// and shows the appointments list; EndActivity later sets its End through the branch that
        /// finds no booking.
        /// </summary>
        private void StartBreak()
        {
            // ADD BREAK RECORD TO USER ACTIVITIES AND PUT INTO CONTEXT.
            UserActivity breakActivity = new Models.Objects.Activities.UserActivity() { ActivityType = Models.Objects.Activities.ActivityTypes.Break, Start = DateTime.Now };
            LocalRepo.Insert(breakActivity);
            SMAppContext.Instance.CurrentUserActivity = breakActivity;
            App.SetMainPage(new AppMasterPage(Models.Objects.Infrastructure.MenuType.Appointments));
        }

        /// <summary>
        /// First asks an already open case view to switch, by sending a CaseNavigationRequest.
        /// MessagingCenter delivers synchronously, so any subscriber has set Handled before it is
        /// read, and a new CaseMasterPage is built only when nothing handled the request.
        /// </summary>
        private async Task NavigateToCasePage(CaseAppointment caseAppointment, Models.Objects.Infrastructure.MenuType caseMenuType)
        {
            // Establish menu item to open on target page
            var request = new Models.Objects.Infrastructure.CaseNavigationRequest(caseMenuType, caseAppointment.ObbezoAppointmentID);
            MessagingCenter.Instance.Send(request, "ChangeCaseView");
            if (!request.Handled)
            {
                // The appointment's Case is loaded only when it is missing, and a case that is
                // still missing stops navigation with an exception, because the case page needs
                // it.
                if (caseAppointment.Case == null)
                {
                    LocalRepo.PopulateChildren(caseAppointment);
                }
                if (caseAppointment.Case == null)
                {
                    throw new Exception("Case not found");
                }
                App.SetMainPage(await CaseMasterPage.Create(caseAppointment, caseMenuType));
            }
            
        }

    }
}
