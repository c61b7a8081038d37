using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// Travel to or from the work appointment it belongs to.
    /// </summary>
    public class TravelAppointment : CaseAppointment
    {
        /// <summary>
        /// The work appointment this journey leads to or returns from.
        /// </summary>
        [ForeignKey(typeof(WorkAppointment))]
        public long ParentAppointmentID { get; set; }

        /// <summary>
        /// True for the journey to the site, false for the way back.
        /// </summary>
        public bool IsOutbound { get; set; }

        /// <summary>
        /// Miles driven, when the journey has been recorded with them.
        /// </summary>
        public decimal? Mileage { get; set; }

        [Ignore, JsonIgnore]
        public bool HasMileage => Mileage.GetValueOrDefault() > 0;

        /// <summary>
        /// The booked time of the journey, e.g. "08:15 - 09:00".
        /// </summary>
        [Ignore, JsonIgnore]
        public string TravelTime => $"{BookedStartTime:HH:mm} - {BookedEndTime:HH:mm}";

        [Ignore, JsonIgnore]
        public string TravelDescription => IsOutbound ? $"Travel to {CompanyName}" : $"Return from {CompanyName}";
    }
}
