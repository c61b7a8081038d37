namespace Obbezo.Xam.SFDC.Classses
{
    /// <summary>
    /// App-wide state read by every view model. The code that attaches a scanner or starts a
    /// background load sets the flag here first and then sends "ScannerAttached" /
    /// "ScannerDetached" or "BackgroundDataLoadStateChanged", on which the view models re-read it.
    /// </summary>
    public static class AppState
    {
        public static bool ScannerAttached { get; set; }

        public static bool IsBackgroundLoading { get; set; }
    }
}
