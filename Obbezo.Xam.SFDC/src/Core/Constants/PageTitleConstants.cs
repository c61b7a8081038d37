/*
 * String constants naming the app's pages; because they are const, their values are compiled
 * directly into any code that uses them.
 */
namespace Obbezo.Xam.SFDC.Core.Constants
{
    public static class PageTitleConstants
    {
        public const string InitialPage = "InitialPage";
        public const string SettingsPage = "SettingsPage";
        public const string PinPage = "PinPage";
        public const string DasboardPage = "DashboardPage";
        public const string AttendancePage = "AttendancePage";
    }
}
