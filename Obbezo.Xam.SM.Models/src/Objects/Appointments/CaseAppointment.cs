using System;
using System.Collections.Generic;
using System.Linq;
using MvvmHelpers;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Interfaces;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// An engineer's appointment on a case. Work and travel appointments derive from it and are
    /// stored in tables of their own; the booked times come from the server, the actual end time
    /// and the time bookings are recorded on the device.
    /// </summary>
    public class CaseAppointment : ObservableObject, IAppointment, ISyncfusionAppointment
    {
        /// <summary>
        /// Where the appointment stands for the person working it.
        /// </summary>
        public enum Status
        {
            NotStarted,
            Attending,
            Complete
        }

        /// <summary>
        /// Relative date headings for the appointment list.
        /// </summary>
        public enum DateGrouping
        {
            Today,
            Tomorrow,
            ThisWeek,
            Later
        }

        private string _companyName;
        private DateTime? _actualEndTime;
        private List<AppointmentTimeBooking> _appointmentTimeBookings;

        /// <summary>
        /// The server's appointment ID is the key, so a re-download replaces the same row.
        /// </summary>
        [PrimaryKey]
        public long ObbezoAppointmentID { get; set; }

        [ForeignKey(typeof(CaseModel))]
        public long SiSMCaseID { get; set; }

        public string CaseNumber { get; set; }

        /// <summary>
        /// The appointment's running number within its case.
        /// </summary>
        public long NumberForCase { get; set; }

        /// <summary>
        /// Ad-hoc appointments get their company typed in on the device, so the name raises a
        /// change for the pages showing it.
        /// </summary>
        public string CompanyName
        {
            get => _companyName;
            set => SetProperty(ref _companyName, value);
        }

        public AppointmentType AppointmentType { get; set; }

        public DateTime? BookedStartTime { get; set; }

        public DateTime? BookedEndTime { get; set; }

        /// <summary>
        /// Set when the engineer leaves the appointment; an appointment with an actual end time is
        /// complete.
        /// </summary>
        public DateTime? ActualEndTime
        {
            get => _actualEndTime;
            set
            {
                if (SetProperty(ref _actualEndTime, value))
                {
                    OnPropertyChanged(nameof(IsComplete));
                    OnPropertyChanged(nameof(AppStatus));
                }
            }
        }

        [JsonIgnore]
        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        public CaseModel Case { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public List<AppointmentTimeBooking> AppointmentTimeBookings
        {
            get => _appointmentTimeBookings;
            set
            {
                if (SetProperty(ref _appointmentTimeBookings, value))
                {
                    OnPropertyChanged(nameof(IsAttending));
                    OnPropertyChanged(nameof(TimeBooked));
                    OnPropertyChanged(nameof(IsEstimate));
                    OnPropertyChanged(nameof(ActiveTimeBookingColorStatus));
                    OnPropertyChanged(nameof(AppStatus));
                }
            }
        }

        /// <summary>
        /// True while one of the bookings has started and not ended.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool IsAttending => AppointmentTimeBookings?.Any(c => c.StartTime.HasValue && !c.EndTime.HasValue) ?? false;

        [Ignore, JsonIgnore]
        public bool IsComplete => ActualEndTime.HasValue;

        /// <summary>
        /// True once at least one booking has both a start and an end time.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool TimeBooked => AppointmentTimeBookings?.Any(c => c.StartTime.HasValue && c.EndTime.HasValue) ?? false;

        /// <summary>
        /// True when there are bookings and every one of them is still an estimate.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool IsEstimate => (AppointmentTimeBookings?.Count ?? 0) > 0 && AppointmentTimeBookings.All(c => c.IsEstimate);

        /// <summary>
        /// The colour that marks a running time booking, or null when nothing is running so the
        /// page keeps its own colour.
        /// </summary>
        [Ignore, JsonIgnore]
        public Color? ActiveTimeBookingColorStatus
        {
            get
            {
                if (!IsAttending)
                    return null;
                if (Application.Current != null && Application.Current.Resources.TryGetValue("ObbezoOrange", out var colour) && colour is Color c)
                    return c;
                return Color.Orange;
            }
        }

        /// <summary>
        /// The booking the user is working on: an estimate of theirs first, then one of theirs
        /// that has not ended, otherwise a new booking for them that has not started yet.
        /// </summary>
        public AppointmentTimeBooking GetActiveTimeBooking(long userID)
        {
            if (AppointmentTimeBookings == null)
                AppointmentTimeBookings = new List<AppointmentTimeBooking>();

            var booking = AppointmentTimeBookings.FirstOrDefault(c => c.IsEstimate && (c.ObbezoEmployeeIDs?.Contains(userID) ?? false))
                ?? AppointmentTimeBookings.FirstOrDefault(c => !c.IsComplete && (c.ObbezoEmployeeIDs?.Contains(userID) ?? false));

            if (booking == null)
            {
                booking = new AppointmentTimeBooking
                {
                    ObbezoEmployeeIDs = new List<long> { userID },
                    MobileID = Guid.NewGuid().ToString(),
                    ObbezoAppointmentID = ObbezoAppointmentID
                };
                AppointmentTimeBookings.Add(booking);
            }

            return booking;
        }

        #region IAppointment

        [Ignore, JsonIgnore]
        public DateTime StartTime => BookedStartTime ?? DateTime.MinValue;

        [Ignore, JsonIgnore]
        public DateTime EndTime => BookedEndTime ?? StartTime;

        [Ignore, JsonIgnore]
        public Status AppStatus => IsComplete ? Status.Complete : IsAttending ? Status.Attending : Status.NotStarted;

        /// <summary>
        /// Matches the case number, company, or case description and location, ignoring case.
        /// </summary>
        [Ignore, JsonIgnore]
        public Func<IAppointment, string, bool> SearchFunction => (a, filter) =>
            string.IsNullOrEmpty(filter)
            || (CaseNumber?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
            || (CompanyName?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
            || (Case?.Description?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
            || (Case?.ShortLocationString?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;

        #endregion

        #region ISyncfusionAppointment

        [Ignore, JsonIgnore]
        public long ID => ObbezoAppointmentID;

        [Ignore, JsonIgnore]
        public DateTime From => StartTime;

        [Ignore, JsonIgnore]
        public DateTime To => EndTime;

        [Ignore, JsonIgnore]
        public string EventName => $"{CaseNumber} ({NumberForCase}) {CompanyName}";

        [Ignore, JsonIgnore]
        public string Description => Case?.Description;

        #endregion
    }
}
