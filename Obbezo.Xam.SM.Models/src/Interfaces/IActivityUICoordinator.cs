/*
 * Declares asynchronous UI steps for user activities: moving to the next action, ending an
 * activity and showing its details.
 */
using Obbezo.Xam.SM.Models.Objects.Activities;
using Obbezo.Xam.SM.Models.Objects;
using System.Threading.Tasks;

namespace Obbezo.Xam.SM.Models.Interfaces
{
    public interface IActivityUICoordinator
    {
        /// <summary>
        /// Callers may omit the appointment, which then arrives as null.
        /// </summary>
        Task NextAction(CaseAppointment appointment = null);
        Task EndActivity(UserActivity currentActivity, bool promptForConfirm);
        Task ShowActivityDetails(UserActivity userActivity);
    }
}
