using System;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Interfaces;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// A tracking note on a case: downloaded with the case, or written by the engineer and queued
    /// for the server. Only notes created on the device can be edited.
    /// </summary>
    public class TrackingNote : INote
    {
        [PrimaryKey, AutoIncrement]
        public long TrackingNoteID { get; set; }

        [ForeignKey(typeof(CaseModel))]
        public long SiSMCaseID { get; set; }

        [JsonIgnore]
        [ManyToOne(ReadOnly = true)]
        public CaseModel Case { get; set; }

        public long ObbezoAppointmentID { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// The name of the tracking status given with the note.
        /// </summary>
        public string Status { get; set; }

        public long? StatusID { get; set; }

        public DateTime? Time { get; set; }

        public string User { get; set; }

        public bool Read { get; set; }

        public bool CanEdit { get; set; }

        public double Latitude { get; set; }

        public double Longtitude { get; set; }

        [Ignore, JsonIgnore]
        public string StatusText => Status;
    }
}
