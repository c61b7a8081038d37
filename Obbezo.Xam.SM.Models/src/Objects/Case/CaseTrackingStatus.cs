using System;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using SQLite;

namespace Obbezo.Xam.SM.Models.Objects.Case
{
    /// <summary>
    /// A tracking status the engineer can give a case in the work log or a tracking note.
    /// </summary>
    public class CaseTrackingStatus : ISearchable<CaseTrackingStatus>
    {
        [PrimaryKey]
        public long CaseTrackingStatusID { get; set; }

        public string Name { get; set; }

        [Ignore, JsonIgnore]
        public Func<CaseTrackingStatus, string, bool> SearchFunction => (status, filter) =>
            string.IsNullOrEmpty(filter) || (Name?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
    }
}
