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
    }
}
