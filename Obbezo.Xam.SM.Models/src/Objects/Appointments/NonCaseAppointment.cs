using System;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using SQLite;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// Time in the engineer's diary that belongs to no case, such as leave or training. It is
    /// shown beside the case appointments in the calendar and the list.
    /// </summary>
    public class NonCaseAppointment : IAppointment, ISyncfusionAppointment
    {
        [PrimaryKey]
        public long NonCaseAppointmentID { get; set; }

        public string Subject { get; set; }

        public string Location { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The subject, heading the entry in lists.
        /// </summary>
        [Ignore, JsonIgnore]
        public string Title => Subject;

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        [Ignore, JsonIgnore]
        public bool IsComplete => End < DateTime.Now;

        [Ignore, JsonIgnore]
        public bool IsAttending => Start <= DateTime.Now && DateTime.Now < End;

        [Ignore, JsonIgnore]
        public DateTime StartTime => Start;

        [Ignore, JsonIgnore]
        public DateTime EndTime => End;

        [Ignore, JsonIgnore]
        public CaseAppointment.Status AppStatus => IsComplete ? CaseAppointment.Status.Complete : IsAttending ? CaseAppointment.Status.Attending : CaseAppointment.Status.NotStarted;

        [Ignore, JsonIgnore]
        public long ID => NonCaseAppointmentID;

        [Ignore, JsonIgnore]
        public DateTime From => Start;

        [Ignore, JsonIgnore]
        public DateTime To => End;

        [Ignore, JsonIgnore]
        public string EventName => Subject;

        [Ignore, JsonIgnore]
        public Func<IAppointment, string, bool> SearchFunction => (a, filter) =>
            string.IsNullOrEmpty(filter) || (Subject?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
    }
}
