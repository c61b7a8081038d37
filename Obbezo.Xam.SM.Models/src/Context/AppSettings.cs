/*
 * Enumerates 38 named application settings, each bound to a fixed integer from 0 to 37.
 */
using Obbezo.Xam.SM.Models.Objects.Interfaces;

namespace Obbezo.Xam.SM.Models.Context
{
    /// <summary>
    /// Every member is numbered explicitly and the numbers run 0 to 37 without gaps, so reordering
    /// members or inserting lines leaves each existing value unchanged; giving two members the same
    /// number would make them equal values of the type.
    /// </summary>
    public enum AppSettings
    {
        #region App Settings
        SoftAPIVersion = 0,
        AutoAppStartEndTimes = 1,
        UseReturnBoxes = 2,
        RequireArrivalSignature = 3,
        AllocateIndividualItems = 4,
        UserAgreementText = 5,
        AutoSendEngineerReport = 6,
        TrackEngineerLocations = 7,
        AllowAdHocCases = 8,
        UseStartStopTimeBooking = 9,
        UseEquipmentWorkflows = 10,
        AllowEquipmentChanges = 11,
        AllowEngineersSwapWarehouse = 12,
        Enable2FA = 13,
        ShowEquipmentHistory = 14,
        AllowFoundStock = 15,
        AllowAssignmentOfPartsToEquipment = 16,
        EnableAppointmentTrackingNotes = 17,
        AlowPartialEquipmentQuestionCompletion = 18,
        ShowEquipmentOnAppointmentsList = 19,
        AllowMultipleTimeBookings = 20,
        SupportFailedEquipmentReports = 21,
        ShowZeroQuantityWarehouseItems = 22,
        RequireEquipmentReportForEachVisit = 23,
        OnlineStockSearchForFoundItems = 24,
        AllowWorkCompleteOverride = 25,
        CheckEquipment = 26,
        ClockTimeInNewTimeView = 27,
        DisplayAppointmentsNav = 28,
        Legacy_MultiReport_Mode = 29,
        ReadOnlyMode = 30,
        ShowAssetAttributes = 31,
        TrackSerialNumberAllocation = 32,
        ValidationErrorsMessage = 33,
        EnableVerboseStockShortage = 34,
        SiteLastUpdated = 35,
        CaseLastUpdated = 36,
        /// <summary>
        /// The highest number in use; a further setting in this sequence would take 38.
        /// </summary>
        StockDownloadConfiguration = 37
    }
    #endregion
}
