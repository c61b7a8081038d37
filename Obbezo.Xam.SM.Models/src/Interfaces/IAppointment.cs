/*
 * Exposes read-only appointment state for start and end times, completion, attendance and status.
 */
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using System;

namespace Obbezo.Xam.SM.Models.Interfaces
{
    /// <summary>
    /// Through ISearchable, implementations also supply a function that tests an appointment
    /// against search text.
    /// </summary>
    public interface IAppointment : ISearchable<IAppointment>
    {
        bool IsComplete { get; }
        bool IsAttending { get; }
        DateTime StartTime { get; }
        DateTime EndTime { get; }
        CaseAppointment.Status AppStatus { get; }
    }
}
