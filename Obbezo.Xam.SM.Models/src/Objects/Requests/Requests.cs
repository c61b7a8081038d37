/*
 * Request bodies with no behaviour of their own: each class is a set of settable properties that
 * the caller fills and posts as the request body. The two question-report classes implement
 * IPostQuestionReportRequest. Each exposes its own nested answer type through an explicit
 * interface property, so code holding the interface reads the answers of either report the same
 * way. The classes share no state and need no order of calls.
 */
using System;
using System.Collections.Generic;
using Obbezo.Xam.SM.Models.Objects.Interfaces;

namespace Obbezo.Xam.SM.Models.Objects.Requests
{
    // Bodies of the changes queued as sync items and posted by UploadChanges.

    /// <summary>
    /// An equipment report: the answers given under a workflow, or to the plain question list.
    /// </summary>
    public class PostEquipmentReportRequest : IPostQuestionReportRequest
    {
        public long ObbezoAppointmentID { get; set; }
        public long ObbezoEquipmentID { get; set; }
        public long WorkflowID { get; set; }
        public DateTime CompletedTime { get; set; }
        public Equipment.ReportStatuses ReportStatus { get; set; }
        public string Guid { get; set; }
        public List<PostQuestionAns> QuestionAnswers { get; set; }

        /// <summary>
        /// Returns the same list instance, viewed as IEnumerable through covariance, so answers
        /// added to QuestionAnswers are seen through the interface and a null list stays null
        /// there.
        /// </summary>
        IEnumerable<IPostQuestionAnswerRequest> IPostQuestionReportRequest.QuestionAnswers => QuestionAnswers;

        /// <summary>
        /// A different type from PostAppointmentQuestionsRequest.PostQuestionAns despite the shared
        /// name; this one also carries the grid item, workflow item and Inactive fields.
        /// </summary>
        public class PostQuestionAns : IPostQuestionAnswerRequest
        {
            public string Answer { get; set; }
            public string AnswerFile { get; set; }
            public long QuestionID { get; set; }
            /// <summary>
            /// Both IDs are nullable, so an answer can name a grid cell, a workflow item, both or
            /// neither.
            /// </summary>
            public long? WorkflowGridItemID { get; set; }
            public long? WorkflowItemID { get; set; }
            public bool Inactive { get; set; }
            public QuestionType QuestionType { get; set; }
        }
    }

    /// <summary>
    /// The answers to an appointment's questions.
    /// </summary>
    public class PostAppointmentQuestionsRequest : IPostQuestionReportRequest
    {
        public long ObbezoAppointmentID { get; set; }
        public DateTime CompletedTime { get; set; }
        public List<PostQuestionAns> QuestionAnswers { get; set; }

        /// <summary>
        /// Same pattern as the equipment report: the interface sees this request's own answer list,
        /// not a copy.
        /// </summary>
        IEnumerable<IPostQuestionAnswerRequest> IPostQuestionReportRequest.QuestionAnswers => QuestionAnswers;

        public class PostQuestionAns : IPostQuestionAnswerRequest
        {
            public string Answer { get; set; }
            public string AnswerFile { get; set; }
            public long QuestionID { get; set; }
            /// <summary>
            /// This answer type has no workflow or grid fields, so appointment answers are tied to
            /// a question only through QuestionID.
            /// </summary>
            public QuestionType QuestionType { get; set; }
        }
    }

    /// <summary>
    /// The customer's signature taken when the engineer arrives.
    /// </summary>
    public class ArrivalSignatureRequest
    {
        public long CaseID { get; set; }
        public long AppointmentID { get; set; }
        public string SignatureJson { get; set; }
        public string SignedBy { get; set; }
        public DateTime Time { get; set; }
        /// <summary>
        /// Held as a list, so one arrival signature can be recorded against several employees.
        /// </summary>
        public List<long> ObbezoEmployeeIDs { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }

    /// <summary>
    /// The departure: signature, report e-mail and the case's new sub-status.
    /// </summary>
    public class UpdateDepartureDataRequest
    {
        public long CaseID { get; set; }
        public long AppointmentID { get; set; }
        public string SignatureJson { get; set; }
        public DateTime Time { get; set; }
        public string Email { get; set; }
        public string SignedBy { get; set; }
        /// <summary>
        /// Nullable, so a departure can be posted without a sub-status ID.
        /// </summary>
        public long? CaseSubStatusID { get; set; }
        public List<long> ObbezoEmployeeIDs { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }

    /// <summary>
    /// A time booking, identified to the server by MobileID.
    /// </summary>
    public class TimeBookingRequest
    {
        public string MobileID { get; set; }
        public List<long> ObbezoEmployeeIDs { get; set; }
        public long ObbezoAppointmentID { get; set; }
        /// <summary>
        /// Both times are nullable, so a booking can be sent with either time unset.
        /// </summary>
        public DateTime? ActualStartTime { get; set; }
        public DateTime? ActualEndTime { get; set; }
        public bool IsEstimate { get; set; }
    }

    public class AddUpdateTrackingNoteRequest
    {
        public long CaseID { get; set; }
        /// <summary>
        /// Nullable, so a note can be sent with no creation time.
        /// </summary>
        public DateTime? DateCreated { get; set; }
        public long ObbezoAppointmentID { get; set; }
        public string TrackingNote { get; set; }
        public long EmployeeID { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Nullable, so a note can be sent with no tracking status.
        /// </summary>
        public long? StatusID { get; set; }
    }

    public class LogWorkRequest
    {
        public long ObbezoAppointmentID { get; set; }
        public string FurtherAction { get; set; }
        public bool IsWorkComplete { get; set; }
        public string WorkDescription { get; set; }
        /// <summary>
        /// Both IDs are nullable, so logged work can omit the tracking status, the team or both.
        /// </summary>
        public long? CaseTrackingStatusID { get; set; }
        public long? ObbezoTeamID { get; set; }
    }

    /// <summary>
    /// A case created on the device; the server replaces the temporary IDs.
    /// </summary>
    public class CreateAdHocCaseRequest
    {
        public DateTime CallDate { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Company { get; set; }
        public string Contact { get; set; }
        public string ContactEmail { get; set; }
        public string PostCode { get; set; }
        public string ProblemDetails { get; set; }
        public long SiJcEmpID { get; set; }
        public long TempAppointmentID { get; set; }
        public long TempCaseID { get; set; }
    }

    public class ModifyCaseEquipmentRequest
    {
        public long EquipmentID { get; set; }
        public long SiSMCaseID { get; set; }
    }
}
