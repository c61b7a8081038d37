/*
 * Central string keys for app-wide messages. A sender and its subscribers meet only when they use
 * the same text, so each constant fixes one message name in a single place. The class has no
 * behaviour; it only supplies these names.
 */
using System.Runtime.CompilerServices;
using Microsoft.AppCenter.Crashes;

namespace Obbezo.Xam.SM.Models.Context
{
    /// <summary>
    /// These are compile-time constants, so their values are copied into code that uses them when
    /// it is built. Changing a value also changes the message name, and any subscriber built
    /// against the old text would stop matching.
    /// </summary>
    public class MessageKeys
    {
        public const string ChangeCaseView = "ChangeCaseView";
        public const string SyncItemAdded = "SyncItemAdded";
        public const string DataSynced = "DataSynced";
        public const string EquipmentQuestionsAnswered = "EquipmentQuestionsAnswered";
        public const string TimeBooked = "TimeBooked";
        public const string RefreshCaseMenu = "RefreshCaseMenu";
        public const string StockTransferReceived = "StockTransferReceived";
        public const string TrackingNoteAdded = "TrackingNoteAdded";
        public const string SyncItemRemoved = "SyncItemRemoved";
        public const string RefreshSyncPage = "RefreshSyncPage";
        public const string AppointmentQuestionsAnswered = "AppointmentQuestionsAnswered";
        /// <summary>
        /// The value here is "AllocatedPartUsed", not the field name. Anything that sends or
        /// listens with either this constant or that literal text gets the same message.
        /// </summary>
        public const string AllocatedPartActioned = "AllocatedPartUsed";
        public const string PartUsed = "PartUsed";
        public const string StartTrackingLocation = "StartTrackingLocation";
        public const string UpdateAnalysisCode = "UpdateAnalysisCode";
        public const string StartAutoSync = "StartAutoSync";
        public const string SyncFinished = "SyncFinished";
        public const string ActivityChanged = "ActivityChanged";
        public const string UserChanged = "UserChanged";
        public const string QuestionAnswerRequired = "QuestionAnswerRequired";
        public const string CurrentUserLoginRequired = "CurrentUserLoginRequired";
        public const string ManualLocationRequested = "ManualLocationRequested";
        public const string UpdateAvailabilityChanged = "UpdateAvailabilityChanged";
    }
}
