namespace Obbezo.Xam.SM.Models.Objects.Equipment {
    /// <summary>
    /// Status from the work completion that let the help desk know what status the equipment reached during repair.
    /// </summary>
    public enum ReportStatuses {
        /// <summary>
        /// None comes first, so a default value is None rather than Failed.
        /// </summary>
        None,
        Failed,
        Success
    }
}
