/*
 * Static helpers for work appointments that share one local repository. They report whether
 * required questions are still unanswered, build question responses, start time bookings and group
 * appointments by day. GetAppointmentQuestions holds the shared filter that picks the questions
 * applying to an appointment.
 */
using Autofac;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obbezo.Xam.SM.Models.Coordinators
{
    public class AppointmentCoordinator
    {
        /// <summary>
        /// This is resolved when the type initializes, so the container must be built before any
        /// member of this class is first used.
        /// </summary>
        private static ILocalRepository LocalRepo = AppContainer.Container.Resolve<ILocalRepository>();

        public static bool HasUnansweredAppointmentQuestions(WorkAppointment workApp)
        {
            var hasQuestions = false;
            // Ad hoc appointments and appointments whose questions were already completed report
            // false. The global count of required questions skips the filtered query when none
            // exist at all.
            if (!workApp.AdHoc && !workApp.AppQuestionsCompletedDate.HasValue)
            {
                var questionCount = LocalRepo.QueryCount<AppointmentQuestion>(c => c.Required);
                if (questionCount > 0)
                {
                    var questions = GetAppointmentQuestions(workApp);
                    if (questions.Any(c => c.Required))
                    {
                        hasQuestions = true;
                    }
                }
            }

            return hasQuestions;
        }

        public static AppointmentTimeBooking CreateNewTimeBooking(CaseAppointment appointment)
        {
            // Seconds and milliseconds are dropped, so 14:37:52.300 becomes 14:37:00.
            var n = DateTime.Now;
            var now = new DateTime(n.Year, n.Month, n.Day, n.Hour, n.Minute, 0);
            var tb = new AppointmentTimeBooking
            {
                ObbezoEmployeeIDs = new List<long> { SMAppContext.Instance.CurrentUserLogin.UserID },
                StartTime = now,
                MobileID = Guid.NewGuid().ToString(),
                ObbezoAppointmentID = appointment.ObbezoAppointmentID
            };

            // The list is created on demand. The new booking is both attached to the appointment
            // and returned to the caller.
            if (appointment.AppointmentTimeBookings is null)
            {
                appointment.AppointmentTimeBookings = new List<AppointmentTimeBooking>();
            }

            appointment.AppointmentTimeBookings.Add(tb);

            return tb;
        }

        public static IEnumerable<AppointmentQuestionResponse> GetQuestionAnswers(WorkAppointment Appointment)
        {
            // For completed appointments the stored responses are loaded from the repository and
            // returned as they are.
            if (Appointment.AppQuestionsCompletedDate != null)
            {
                LocalRepo.PopulateChildren(Appointment);
                return Appointment.AppointmentQuestionResponses;
            }

            // If no response has a non-empty answer, including when there are none, unsaved
            // responses are built from the applicable questions, each preset to its default
            // answer. The Select is deferred, so each enumeration creates new response objects.
            if (!Appointment.AppointmentQuestionResponses.Any(c => !string.IsNullOrEmpty(c.Answer)))
            {
                return GetAppointmentQuestions(Appointment).Select(question => new AppointmentQuestionResponse()
                {
                    AppointmentID = Appointment.ObbezoAppointmentID,
                    AppointmentQuestionID = question.AppointmentQuestionID,
                    AppointmentQuestion = question,
                    Answer = question.DefaultAnswer

                });
            }
            else
            {
                LocalRepo.PopulateChildren(Appointment);
                return Appointment.AppointmentQuestionResponses;
            }
        }

        private static List<AppointmentQuestion> GetAppointmentQuestions(WorkAppointment Appointment)
        {
            // A null label, customer or case type, or an appointment type of -1, matches any
            // appointment. Removed questions are excluded, and the rest are ordered by their Order
            // value.
            return LocalRepo.QueryList<AppointmentQuestion>(c => !c.Removed
                    && ((int)c.AppointmentType == -1 || c.AppointmentType == Appointment.AppointmentType)
                    && (c.AppointmentLabelID == null || c.AppointmentLabelID == Appointment.AppointmentLabel)
                    && (c.CustomerID == null || c.CustomerID == Appointment.Case.SLCustomerAccountID)
                    && (c.CaseTypeID == null || c.CaseTypeID == Appointment.Case.CaseTypeID), true)
                .OrderBy(aq => aq.Order)
                .ToList();
        }

        /// <summary>
        /// Sorting before GroupBy puts the groups in ascending date order and keeps each day's
        /// items ordered by start time, because GroupBy keeps the order in which keys and items
        /// first occur.
        /// </summary>
        public static IEnumerable<AppointmentGroup> GroupAppointments(List<IAppointment> items)
        {
            return items
                .OrderBy(c => c.StartTime)
                .GroupBy(c => c.StartTime.Date)
                .Select(d =>
                {
                    var group = new AppointmentGroup(d.Key);
                    group.Reset(d, false);

                    return group;
                })
                .ToList();
        }
    }
}
