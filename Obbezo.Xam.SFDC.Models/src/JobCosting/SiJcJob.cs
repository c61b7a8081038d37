/*
 * Holds a job's ID, number and description, and supplies a case-insensitive filter that matches
 * when the text occurs anywhere in the number or description.
 */
using System;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.JobCosting
{
    public class SiJcJob : ISearchable<SiJcJob>
    {
        public long SIJCJOBID { get; set; }

        public string JobNumber { get; set; }

        public string Description { get; set; }


        /// <summary>
        /// Excluded from JSON. JobNumber, Description and the filter must be non-null. An empty
        /// filter matches every job, because IndexOf returns 0 for it.
        /// </summary>
        [JsonIgnore]
        public Func<SiJcJob, string, bool> SearchFunction =>
            (c, filter) =>
                c.JobNumber.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0 ||
                c.Description.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
