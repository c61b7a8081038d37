/*
 * Stores a departure sub-status locally and matches it by name in searches.
 */
using System;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using SQLite;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// A sub-status the engineer can give the case when departing.
    /// </summary>
    public class CaseSubStatus : ISearchable<CaseSubStatus>
    {
        [PrimaryKey]
        public long SiSMDocumentSubStatusID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Empty filters match all; otherwise Name must contain the filter, ignoring case, e.g.
        /// "park" matches "Parked"; a null Name never matches.
        /// </summary>
        [Ignore, JsonIgnore]
        public Func<CaseSubStatus, string, bool> SearchFunction => (status, filter) =>
            string.IsNullOrEmpty(filter) || (Name?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
    }
}
