/*
 * Holds static read-only version numbers for this build, a release flag, and the required major,
 * database, interim and hotfix versions, all fixed when the class initialises.
 */
namespace Obbezo.Xam.SFDC.Core
{
    public class Version
    {
        public static readonly int MajorVerison = 221;
        public static readonly int InterimVerison = 0;
        public static readonly int HotfixVerison = 0;

        public static readonly bool IsRelease = false;

        public static readonly int RequiredMajorVersion = 221;
        public static readonly int RequiredDatabaseVersion = 0;
        public static readonly int RequiredInterimVersion = 0;
        public static readonly int RequiredHotfixVersion = 0;

    }
}
