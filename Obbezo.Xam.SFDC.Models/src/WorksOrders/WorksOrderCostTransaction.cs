/*
 * Describes one cost transaction on a works-order line, with its duration split into nullable
 * hours, minutes and seconds. It adds two display-only values that JSON serialization skips.
 */
using System;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.WorksOrders
{
    public class WorksOrderCostTransaction
    {
        public long SiWorksOrderCostTransactionID { get; set; }

        public long SiWorksOrderLineID { get; set; }

        public decimal? ActualQuantity { get; set; }

        public string EmployeeName { get; set; }

        public string CostName { get; set; }

        public string CostDescription { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public int? ActualHours { get; set; }

        public short? ActualMinutes { get; set; }

        public short? ActualSeconds { get; set; }

        public bool Rework { get; set; }

        public string ReworkNotes { get; set; }


        #region Calculated Properties
    
        /// <summary>
        /// Null parts format as empty text. Hours 2, minutes null and seconds 5 give "2 hrs  mins 5
        /// sec ", with a double space and a trailing space.
        /// </summary>
        [JsonIgnore]
        public string HoursString {
            get {
                    
                    return   
                   string.Format("{0} hrs {1} mins {2} sec ", ActualHours, ActualMinutes, ActualSeconds);
                
            }
        }


        /// <summary>
        /// Returns a string, not a bool: one fixed literal when Rework is true, and "Accent"
        /// otherwise.
        /// </summary>
        [JsonIgnore]
        public string IsRework {
            get {
                if (Rework == true)
                    return "#DEBC68";
                else
                    return "Accent";
            }
        }

        #endregion

    }
}
