/*
 * Holds one job-costing job read from JSON under short keys. It adds JSON-ignored getters that
 * turn its completion percentage, planned completion date, description and number into colour
 * resources and display text. It raises no property-change events, so each derived getter is
 * recomputed only when something reads it again.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    public class JobCostingJob
    {
        [JsonProperty("jid")]
        public long JobID { get; set; }

        [JsonProperty("jn")]
        public string JobNumber { get; set; }

        [JsonProperty("d")]
        public string Description { get; set; }

        [JsonProperty("c")]
        public string Customer { get; set; }

        [JsonProperty("jm")]
        public string JobManager { get; set; }

        [JsonProperty("sd")]
        public DateTime StartDate { get; set; }

        [JsonProperty("pcd")]
        public DateTime PlannedCompletionDate { get; set; }

        [JsonProperty("acd")]
        public DateTime ActualCompletionDate { get; set; }

        [JsonProperty("pc")]
        public decimal PercentCompleted { get; set; }

        [JsonProperty("s")]
        public string Status { get; set; }

        [JsonIgnore]
        public object JobStatusBG
        {
            get
            {
                // Full completion (100 or more) is green, any positive progress is blue, and zero
                // or negative is grey; for example, 40 gives blue.
                if (PercentCompleted >= 100)
                    return Application.Current.Resources["ObbezoGreen"];
                else if (PercentCompleted > 0)
                    return Application.Current.Resources["ObbezoBlue"];
                else
                    return Application.Current.Resources["ObbezoGrey"];
            }
        }
        [JsonIgnore]
        public object DateBG
        {
            get
            {
                // An unset date (DateTime.MinValue) is also in the past, so a job with no planned
                // completion date shows red.
                if (PlannedCompletionDate < DateTime.Now)
                    return Application.Current.Resources["ObbezoRed"];
                else
                    return Application.Current.Resources["ObbezoGrey"];
            }
        }
        [JsonIgnore]
        public string JobDescription
        {
            get
            {
                return Description + "  (" + JobNumber + ")";
            }
        }
        [JsonIgnore]
        public string CompletionDate
        {
            get
            {
                // Anything older than 50 years, such as the unset DateTime.MinValue, counts as no
                // date and gives an empty string instead of 01/01/0001.
                if (PlannedCompletionDate < DateTime.Now.AddYears(-50))
                    return "";
                else
                    return PlannedCompletionDate.ToString("dd/MM/yyyy");
            }
        }
    }
}
