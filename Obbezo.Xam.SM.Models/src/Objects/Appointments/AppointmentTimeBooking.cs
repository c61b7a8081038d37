using System;
using System.Collections.Generic;
using MvvmHelpers;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// A start and end time booked against an appointment by one or more employees. The local
    /// ID keys the row on the device; MobileID identifies the booking to the server.
    /// </summary>
    public class AppointmentTimeBooking : ObservableObject, ISearchable<AppointmentTimeBooking>
    {
        private DateTime? _startTime;
        private DateTime? _endTime;
        private bool _isEstimate;

        [PrimaryKey, AutoIncrement]
        public long TimeBookingID { get; set; }

        public string MobileID { get; set; }

        [ForeignKey(typeof(CaseAppointment))]
        public long ObbezoAppointmentID { get; set; }

        [TextBlob("ObbezoEmployeeIDsBlobbed")]
        public List<long> ObbezoEmployeeIDs { get; set; }

        [JsonIgnore]
        public string ObbezoEmployeeIDsBlobbed { get; set; }

        public DateTime? StartTime
        {
            get => _startTime;
            set => SetProperty(ref _startTime, value);
        }

        public DateTime? EndTime
        {
            get => _endTime;
            set
            {
                if (SetProperty(ref _endTime, value))
                    OnPropertyChanged(nameof(IsComplete));
            }
        }

        /// <summary>
        /// A booking made from the planned times rather than times the engineer entered.
        /// </summary>
        public bool IsEstimate
        {
            get => _isEstimate;
            set => SetProperty(ref _isEstimate, value);
        }

        public bool IsBilled { get; set; }

        public bool ActualStartTimeEntered { get; set; }

        public bool ActualEndTimeEntered { get; set; }

        [Ignore, JsonIgnore]
        public bool IsComplete => EndTime.HasValue;

        [Ignore, JsonIgnore]
        public Func<AppointmentTimeBooking, string, bool> SearchFunction => (booking, filter) =>
            string.IsNullOrEmpty(filter)
            || (StartTime?.ToString("g").IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
            || (EndTime?.ToString("g").IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
    }
}
