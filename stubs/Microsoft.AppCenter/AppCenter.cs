// Stand-in for the App Center SDK core (crash and usage reporting service, not reachable here):
// there is no service to start; the user ID is kept for the reports the Crashes stand-in writes to
// standard error.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Microsoft.AppCenter.Crashes")]

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>The user the reports are made for, as last set.</summary>
        internal static string UserId { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }
    }
}
