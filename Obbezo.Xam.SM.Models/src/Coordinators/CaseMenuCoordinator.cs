/*
 * Builds and refreshes the menu shown for a case appointment. The layout depends on two settings
 * read once in the constructor, start/stop time booking and required arrival signature, and on
 * whether any appointment questions exist locally. For a WorkAppointment, GetMenuItems builds the
 * item list on its first call and keeps it in a field. On every call it then passes that list to
 * UpdateStateAndIcons, which resets badges and sets enabled state, right icons and colours from
 * the appointment and from local repository queries. Other appointment kinds get a new fixed list
 * on each call. GetMenuItem maps arrive and depart actions to the menu type that handles them
 * under the same settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Case;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models.Coordinators
{
    public class CaseMenuCoordinator
    {
        /// <summary>
        /// Actions whose menu destination depends on the time-booking settings; GetMenuItem
        /// resolves each one to a MenuType or to null.
        /// </summary>
        public enum ChangeableCaseMenuActions
        {
            Arrive, Depart
        }

        /// <summary>
        /// Null until GetMenuItems first receives a WorkAppointment. After that the same list
        /// instance is returned and updated in place, so its layout stays fixed to the first work
        /// appointment passed: ad hoc or not, and whether a return travel appointment existed.
        /// </summary>
        private List<SiMenuItem> WorkAppointmentListItems;
        private ILocalRepository LocalRepo { get; set; }
        /// <summary>
        /// Set only in UpdateStateAndIcons when an arrival signature is present; it decides whether
        /// the Arrival item shows its check icon.
        /// </summary>
        private bool HasArrived { get; set; }
        private bool IsTrackingTime { get; set; }
        private bool HasAppointmentQuestions { get; set; }
        private bool RequireArrivalSignature { get; set; }

        /// <summary>
        /// The settings and the question count are read only here, so later changes to them do not
        /// alter the menu layout this instance builds.
        /// </summary>
        public CaseMenuCoordinator(ILocalRepository repo)
        {
            LocalRepo = repo;
            IsTrackingTime = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.UseStartStopTimeBooking);
            RequireArrivalSignature = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.RequireArrivalSignature);
            // The count has no filter, so this is true when any AppointmentQuestion is stored
            // locally, not only questions for one appointment.
            HasAppointmentQuestions = LocalRepo.QueryCount<AppointmentQuestion>() > 0;
        }

        /// <summary>
        /// Depending on state, return correct menu type
        /// </summary>
        /// <param name="changeableAction"></param>
        /// <returns></returns>
        public MenuType? GetMenuItem(ChangeableCaseMenuActions changeableAction)
        {
            // Uses the same conditions GetMenuItems uses when adding items. Arrive returns Arrival
            // exactly when an Arrival Signature item exists, and Depart returns BookTime exactly
            // when a Book Time item exists. Example: with time tracking on and no signature
            // required, Arrive returns null.
            switch (changeableAction)
            {
                case ChangeableCaseMenuActions.Arrive:
                    if (IsTrackingTime == false || RequireArrivalSignature)
                    {
                        return MenuType.Arrival;
                    }
                    break;
                case ChangeableCaseMenuActions.Depart:
                    if (IsTrackingTime == false)
                    {
                        return MenuType.BookTime;
                    }
                    break;
                default:
                    break;
            }
            // Null means the current settings give this action no menu item.
            return null;
        }

        /// <summary>
        /// Update state and icons to reflect progress
        /// </summary>
        /// <param name="Appointment"></param>
        /// <param name="list"></param>
        void UpdateStateAndIcons(CaseAppointment Appointment, List<SiMenuItem> list)
        {
            // A null appointment, or one that is not a WorkAppointment, leaves the list untouched.
            if (Appointment != null)
            {
                WorkAppointment WorkApp = Appointment as WorkAppointment;
                if (WorkApp != null)
                {
                    // Computed once before the loop because it drives two items: the AppQuestions
                    // alert icon and whether Departure is enabled.
                    bool hasUnansweredQuestions = AppointmentCoordinator.HasUnansweredAppointmentQuestions(WorkApp);
                    foreach (var c in list)
                    {
                        // Number and RightIcon are reset on every pass because the cached list is
                        // reused between calls. RightIconColor and IsEnabled are not reset, so an
                        // item keeps its last values unless its case below sets them.
                        c.Number = 0;
                        c.RightIcon = "";
                        switch (c.MenuType)
                        {
                            case MenuType.AdHocBasicEntry:
                                c.RightIcon = !string.IsNullOrEmpty(WorkApp.CompanyName) ? MaterialIcons.Instance.CheckCircle : ""; ;
                                break;

                            case MenuType.AppQuestions:
                                // For ad hoc appointments the item stays disabled until a company
                                // name is entered; otherwise it is always enabled. Arrival,
                                // Attachments, TrackingNotes and Parts apply the same rule.
                                c.IsEnabled = WorkApp.AdHoc ? !string.IsNullOrEmpty(WorkApp.CompanyName) : true;

                                // Unanswered questions win over a completion date, so the orange
                                // alert shows even when AppQuestionsCompletedDate has a value.
                                if (hasUnansweredQuestions)
                                {
                                    c.RightIcon = MaterialIcons.Instance.AlertCircle;
                                    c.RightIconColor = (Color)Application.Current.Resources["ObbezoOrange"];
                                }
                                else if (WorkApp.AppQuestionsCompletedDate.HasValue)
                                {
                                    c.RightIcon = MaterialIcons.Instance.CheckCircle;
                                    c.RightIconColor = (Color)Application.Current.Resources["ObbezoGreen"];
                                }
                                else
                                {
                                    c.RightIcon = "";
                                }
                                break;

                            case MenuType.Arrival:
                                if (!string.IsNullOrEmpty(WorkApp.ArrivalSignature))
                                {
                                    // HasArrived is a field and is only ever set to true, never
                                    // back to false, so once an arrival signature has been seen
                                    // the check icon stays for the life of this coordinator.
                                    HasArrived = true;
                                }
                                c.IsEnabled = WorkApp.AdHoc ? !string.IsNullOrEmpty(WorkApp.CompanyName) : true;
                                // The colour is set to green even when the icon is empty, so it
                                // only takes effect once HasArrived is true.
                                c.RightIcon = HasArrived ? MaterialIcons.Instance.CheckCircle : "";
                                c.RightIconColor = (Color)Application.Current.Resources["ObbezoGreen"];
                                break;

                            case MenuType.Attachments:
                                c.IsEnabled = WorkApp.AdHoc ? !string.IsNullOrEmpty(WorkApp.CompanyName) : true;
                                break;

                            case MenuType.TrackingNotes:
                                c.IsEnabled = WorkApp.AdHoc ? !string.IsNullOrEmpty(WorkApp.CompanyName) : true;

                                // unread case notes count initially
                                c.Number = LocalRepo.QueryCount<TrackingNote>(n => n.SiSMCaseID == WorkApp.SiSMCaseID && n.Read == false);

                                // The badge adds case notes that have text to the count of unread
                                // tracking notes, but only while the case's notes are not flagged
                                // as read. Example: 2 unread tracking notes, plus 3 case notes of
                                // which 1 is empty, gives 4.
                                if (WorkApp.Case != null)
                                {
                                    // if the work app hasn't been read, then check for case notes
                                    if (WorkApp.Case?.CaseNotesRead == false)
                                    {
                                        // notes == not null && length over 0
                                        c.Number += WorkApp.Case.AllNotes.Where(n => (string.IsNullOrEmpty(n.Note) == false)).Count();
                                    }
                                }
                                break;

                            case MenuType.WorkLog:
                                // The work log shows a green check once a work description has
                                // been entered.
                                c.RightIcon = !String.IsNullOrEmpty(WorkApp.WorkDescription) ? MaterialIcons.Instance.CheckCircle : ""; ;
                                c.RightIconColor = (Color)Application.Current.Resources["ObbezoGreen"];
                                break;

                            case MenuType.TrackTime:
                                // Attending takes precedence, so the timer shows even if time is
                                // already booked. Booked time marked as an estimate gets no icon.
                                // BookTime below uses the same rules.
                                if (WorkApp.IsAttending)
                                {
                                    c.RightIcon = MaterialIcons.Instance.Timer;
                                }
                                else if (WorkApp.TimeBooked && !WorkApp.IsEstimate)
                                {
                                    c.RightIcon = MaterialIcons.Instance.CheckCircle;
                                    c.RightIconColor = (Color)Application.Current.Resources["ObbezoGreen"];
                                }
                                else
                                {
                                    c.RightIcon = "";
                                }
                                break;

                            case MenuType.BookTime:
                                // Set time icon
                                if (WorkApp.IsAttending)
                                {
                                    c.RightIcon = MaterialIcons.Instance.Timer;
                                }
                                else if (WorkApp.TimeBooked && !WorkApp.IsEstimate)
                                {
                                    c.RightIcon = MaterialIcons.Instance.CheckCircle;
                                    c.RightIconColor = (Color)Application.Current.Resources["ObbezoGreen"];
                                }
                                else
                                {
                                    c.RightIcon = "";
                                }
                                break;

                            case MenuType.Departure:
                                // Departure is enabled only when there are no unanswered
                                // questions, time is booked, and the work is either complete or
                                // has further-action text. Example: time booked, work not complete
                                // and FurtherAction empty leaves it disabled.
                                c.IsEnabled = !hasUnansweredQuestions && WorkApp.TimeBooked && (WorkApp.IsWorkComplete || !string.IsNullOrEmpty(WorkApp.FurtherAction));

                                c.RightIcon = !string.IsNullOrEmpty(WorkApp.DepartureSignature) ? MaterialIcons.Instance.CheckCircle : "";
                                c.RightIconColor = (Color)Application.Current.Resources["ObbezoGreen"];
                                break;

                            case MenuType.Parts:
                                // Appointment and WorkApp refer to the same object here, so this
                                // rule matches the CompanyName check used by the other items.
                                c.IsEnabled = WorkApp.AdHoc ? !string.IsNullOrEmpty(Appointment.CompanyName) : true;

                                List<CaseAllocatedStock> sisAssetAllocatedPartList = LocalRepo.QueryList<CaseAllocatedStock>(s => s.SiSMCaseID == WorkApp.SiSMCaseID);
                                // With no allocated parts for the case, the icon stays empty from
                                // the reset above. If any part is unactioned the item shows an
                                // orange alert; if every part is actioned it shows a green check.
                                if (sisAssetAllocatedPartList.Count > 0)
                                {
                                    if (sisAssetAllocatedPartList.Any(s => (s.HasBeenActioned == false)))
                                    {
                                        c.RightIcon = MaterialIcons.Instance.AlertCircle;
                                        c.RightIconColor = (Color)Application.Current.Resources["ObbezoOrange"];
                                    }
                                    else
                                    {
                                        c.RightIcon = MaterialIcons.Instance.CheckCircle;
                                        c.RightIconColor = (Color)Application.Current.Resources["ObbezoGreen"];
                                    }
                                }
                                break;

                            case MenuType.Equipment:
                                (bool hasTimeBasedAssetQuestions, bool hasUnansweredEquipmentQuestions, bool hasClientConfirmationIssue) = EquipmentCoordinator.HasUnansweredEquipmentQuestions(WorkApp, true);

                                // Only one state is shown, in this order: time-based asset
                                // questions, then unanswered equipment questions, then a client
                                // confirmation issue, and otherwise a green check.
                                if (hasTimeBasedAssetQuestions)
                                {
                                    c.RightIcon = MaterialIcons.Instance.HelpCircleOutline;
                                    c.RightIconColor = (Color)Application.Current.Resources["ObbezoOrange"];
                                }
                                else if (hasUnansweredEquipmentQuestions)
                                {
                                    c.RightIcon = MaterialIcons.Instance.AlertCircle;
                                    c.RightIconColor = (Color)Application.Current.Resources["ObbezoOrange"];
                                }
                                else if (hasClientConfirmationIssue)
                                {
                                    c.RightIcon = MaterialIcons.Instance.ProgressAlert;
                                    c.RightIconColor = (Color)Application.Current.Resources["ObbezoOrange"];
                                }
                                else
                                {
                                    c.RightIcon = MaterialIcons.Instance.CheckCircle;
                                    c.RightIconColor = (Color)Application.Current.Resources["ObbezoGreen"];
                                }
                                break;

                            case MenuType.TravelFrom:
                                // Travel from the site is enabled only once a departure signature
                                // has been captured.
                                c.IsEnabled = !string.IsNullOrEmpty(WorkApp.DepartureSignature);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached, refreshed list for work appointments and a new list for any other
        /// appointment. The caller receives the same list instance on each work-appointment call,
        /// because UpdateStateAndIcons changes it in place.
        /// </summary>
        public List<SiMenuItem> GetMenuItems(CaseAppointment Appointment)
        {
            if (Appointment is WorkAppointment App)
            {
                // The list is built only on the first call; later calls go straight to the state
                // update at the end.
                if (WorkAppointmentListItems == null)
                {
                    WorkAppointmentListItems = new List<SiMenuItem>();

                    // Compared with the non-ad-hoc menu, the ad hoc menu has Case Info Entry in
                    // place of Contact Info and Case Overview. It has no Appointment Questions,
                    // Service items or travel item.
                    if (App.AdHoc)
                    {
                        WorkAppointmentListItems = new List<SiMenuItem>();
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Case Info Entry", Icon = MaterialIcons.Instance.PlaylistEdit, MenuType = MenuType.AdHocBasicEntry });

                        // Settings combinations: with tracking off the menu has Arrival and Book
                        // Time. With tracking on and a signature required it has Arrival and Track
                        // Time. With tracking on and no signature required it has Track Time only.
                        if (IsTrackingTime == false || RequireArrivalSignature)
                        {
                            WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Arrival Signature", Icon = MaterialIcons.Instance.SignatureFreehand, MenuType = MenuType.Arrival });
                        }
                        if (IsTrackingTime)
                        {
                            // The initial timer right icon is replaced straight away by
                            // UpdateStateAndIcons, which resets it and sets it from the attending
                            // and booking state.
                            WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Track Time", Icon = MaterialIcons.Instance.Timer, MenuType = MenuType.TrackTime, RightIcon = MaterialIcons.Instance.Timer });
                        }

                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Attachments", Icon = MaterialIcons.Instance.Attachment, MenuType = MenuType.Attachments });
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Notes", Icon = MaterialIcons.Instance.PlaylistEdit, MenuType = MenuType.TrackingNotes });
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Parts", Icon = MaterialIcons.Instance.PackageVariant, MenuType = MenuType.Parts });
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Work Log", Icon = MaterialIcons.Instance.PlaylistEdit, MenuType = MenuType.WorkLog });

                        // Time
                        if (IsTrackingTime == false)
                        {
                            WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Book Time", Icon = MaterialIcons.Instance.Timer, MenuType = MenuType.BookTime });
                        }

                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Departure Signature", Icon = MaterialIcons.Instance.SignatureFreehand, MenuType = MenuType.Departure });
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Home", Icon = MaterialIcons.Instance.ExitToApp, MenuType = MenuType.Home });
                    }
                    else
                    {
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Contact Info", Icon = MaterialIcons.Instance.TargetAccount, MenuType = MenuType.Contact });
                        WorkAppointmentListItems.Add(new SiMenuItem(){ Title = "Case Overview", Icon = MaterialIcons.Instance.Magnify, MenuType = MenuType.Overview });

                        if (IsTrackingTime == false || RequireArrivalSignature)
                        {
                            WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Arrival Signature", Icon = MaterialIcons.Instance.SignatureFreehand, MenuType = MenuType.Arrival });
                        }
                        if (IsTrackingTime)
                        {
                            WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Track Time", Icon = MaterialIcons.Instance.Timer, MenuType = MenuType.TrackTime, RightIcon = MaterialIcons.Instance.Timer });
                        }

                        // This uses the global question count from the constructor, so the item
                        // appears for every non-ad-hoc work appointment once any question is
                        // stored.
                        if (HasAppointmentQuestions)
                        {
                            WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Appointment Questions", Icon = MaterialIcons.Instance.FormatListChecks, MenuType = MenuType.AppQuestions });
                        }

                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Attachments", Icon = MaterialIcons.Instance.Attachment, MenuType = MenuType.Attachments });
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Notes", Icon = MaterialIcons.Instance.PlaylistEdit, MenuType = MenuType.TrackingNotes });
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Service items", Icon = MaterialIcons.Instance.Cogs, MenuType = MenuType.Equipment });
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Parts", Icon = MaterialIcons.Instance.PackageVariant, MenuType = MenuType.Parts });
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Work Log", Icon = MaterialIcons.Instance.PlaylistEdit, MenuType = MenuType.WorkLog });

                        // Time
                        if (IsTrackingTime == false)
                        {
                            WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Book Time", Icon = MaterialIcons.Instance.Timer, MenuType = MenuType.BookTime });
                        }

                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Departure Signature", Icon = MaterialIcons.Instance.SignatureFreehand, MenuType = MenuType.Departure });

                        // Check for travel dept first off
                        TravelAppointment departTravel = LocalRepo.SingleOrDefault<TravelAppointment>(c => c.ParentAppointmentID == Appointment.ObbezoAppointmentID && c.AppointmentType == AppointmentType.Travel && c.IsOutbound == false);
                        // The departure travel item is added only if a travel appointment that is
                        // not outbound has this appointment as its parent. The check happens only
                        // while the list is first built.
                        if (departTravel != null)
                        {
                            WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Travel (Departure)", Icon = MaterialIcons.Instance.VanUtility, MenuType = MenuType.TravelFrom });
                        }
                        WorkAppointmentListItems.Add(new SiMenuItem() { Title = "Home", Icon = MaterialIcons.Instance.ExitToApp, MenuType = MenuType.Home });
                    }
                }

                // This runs on every call, including the first, so the returned items always
                // reflect the appointment's current state.
                UpdateStateAndIcons(Appointment, WorkAppointmentListItems);

                return WorkAppointmentListItems;
            }
            else
            {
                // This list is rebuilt on each call and is not passed through UpdateStateAndIcons.
                // Its Book Time icon is set inline, and here booked time wins over attending, the
                // reverse of the work-appointment order. Example: booked and attending shows a
                // check here, while a work appointment shows the timer.
                List<SiMenuItem> result = new List<SiMenuItem>
                {
                    new SiMenuItem(){ Title = "Contact Info", MenuType = MenuType.Contact, Icon = MaterialIcons.Instance.TargetAccount },
                    new SiMenuItem(){ Title = "Case Overview", Icon = MaterialIcons.Instance.Magnify, MenuType = MenuType.Overview },
                    !IsTrackingTime
                        ? new SiMenuItem()
                        {
                            Title = "Book Time",
                            MenuType = MenuType.BookTime,
                            Icon = MaterialIcons.Instance.Timer,
                            RightIcon = Appointment.TimeBooked ? MaterialIcons.Instance.CheckCircle : Appointment.IsAttending ? MaterialIcons.Instance.Timer : ""
                        }
                        : new SiMenuItem()
                        {
                            Title = "Track Time",
                            MenuType = MenuType.TrackTime,
                            Icon = MaterialIcons.Instance.Timer,
                            RightIcon = MaterialIcons.Instance.Timer
                        },
                    new SiMenuItem() { Title = "Work Appointment", MenuType = MenuType.GoToWorkApp, Icon = MaterialIcons.Instance.Worker },
                    new SiMenuItem(){ Title = "Home", MenuType = MenuType.Home, Icon = MaterialIcons.Instance.ExitToApp }
                };

                // Returns a new list each time, so changes made by a caller are not kept between
                // calls.
                return result;
            }
        }
    }
}
