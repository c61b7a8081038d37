// Stand-in for App Center Distribute (in-app update service, not reachable here): no release is
// ever found, so ReleaseAvailable is never called.
using System;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Distribute
{
    public delegate bool ReleaseAvailableCallback(ReleaseDetails releaseDetails);

    public class ReleaseDetails
    {
        public string ShortVersion { get; set; }

        public Uri ReleaseNotesUrl { get; set; }
    }

    public class Distribute
    {
        public static ReleaseAvailableCallback ReleaseAvailable { get; set; }

        /// <summary>There is no update service to check with, so switching does nothing.</summary>
        public static Task SetEnabledAsync(bool enabled) => Task.CompletedTask;
    }
}
