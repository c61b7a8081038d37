using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Objects.Case;
using Obbezo.Xam.SM.Models.Objects.Infrastructure.Responses;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// An appointment to do work on a case: arrival and departure signatures, the work log and
    /// the answers to the appointment questions are recorded against it. An ad-hoc appointment is
    /// one the engineer created on the device.
    /// </summary>
    public class WorkAppointment : CaseAppointment
    {
        private string _arrivalSignature;
        private string _arrivalSignedBy;
        private string _departureSignature;
        private string _workDescription;
        private string _furtherAction;
        private bool _isWorkComplete;

        public bool AdHoc { get; set; }

        public bool Confirmed { get; set; }

        public long? AppointmentLabel { get; set; }

        public string WorkBriefing { get; set; }

        /// <summary>
        /// The signature captured on arrival, as the signature control's JSON.
        /// </summary>
        public string ArrivalSignature
        {
            get => _arrivalSignature;
            set => SetProperty(ref _arrivalSignature, value);
        }

        public string ArrivalSignedBy
        {
            get => _arrivalSignedBy;
            set => SetProperty(ref _arrivalSignedBy, value);
        }

        public string DepartureSignature
        {
            get => _departureSignature;
            set => SetProperty(ref _departureSignature, value);
        }

        public string DepartureSignedBy { get; set; }

        /// <summary>
        /// Where the engineer's work report is sent.
        /// </summary>
        public string ReportingEmail { get; set; }

        public string WorkDescription
        {
            get => _workDescription;
            set => SetProperty(ref _workDescription, value);
        }

        public string FurtherAction
        {
            get => _furtherAction;
            set => SetProperty(ref _furtherAction, value);
        }

        public bool IsWorkComplete
        {
            get => _isWorkComplete;
            set => SetProperty(ref _isWorkComplete, value);
        }

        public bool IsWorkLogSubmitted { get; set; }

        [ForeignKey(typeof(CaseTrackingStatus))]
        public long? CaseTrackingStatusID { get; set; }

        [JsonIgnore]
        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        public CaseTrackingStatus CaseTrackingStatus { get; set; }

        public long? ObbezoTeamID { get; set; }

        public DateTime? AppQuestionsCompletedDate { get; set; }

        [JsonIgnore]
        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead)]
        public List<AppointmentQuestionResponse> AppointmentQuestionResponses { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
