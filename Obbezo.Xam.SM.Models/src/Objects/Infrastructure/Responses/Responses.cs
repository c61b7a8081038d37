using System;
using System.Collections.Generic;
using System.Linq;
using Obbezo.Xam.SM.Models.Objects.Interfaces;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure.Responses
{
    /// <summary>
    /// One page of a server search, with the total number of matches.
    /// </summary>
    public class PagedResult<T>
    {
        public List<T> Results { get; set; } = new List<T>();
        public int ItemCount { get; set; }
        public int PageSize { get; set; }
    }

    /// <summary>
    /// An earlier appointment on a piece of equipment and the parts used on it.
    /// </summary>
    public class AppointmentHistory : ISearchable<AppointmentHistory>
    {
        public long AppointmentID { get; set; }
        public string CaseNumber { get; set; }
        public DateTime? AppointmentDate { get; set; }
        public string Engineer { get; set; }
        public string WorkDescription { get; set; }
        public List<AptHistoryPartUsage> UsedParts { get; set; } = new List<AptHistoryPartUsage>();

        public Func<AppointmentHistory, string, bool> SearchFunction => (history, filter) =>
            string.IsNullOrEmpty(filter)
            || (CaseNumber?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
            || (WorkDescription?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
            || UsedParts.Any(p => (p.Code?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0);
    }
}
