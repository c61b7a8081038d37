// Stand-in for App Center Distribute (in-app update service, not reachable here): the release it
// finds is the one the environment variable OBBEZO_RELEASE names ("VERSION URL", e.g.
// "1.1.0 https://example.org/release"); without it no release is ever found. Enabling Distribute
// checks for a release and reports one through ReleaseAvailable, on the thread that set it.
using System;
using System.Threading;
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
        private static ReleaseAvailableCallback _releaseAvailable;
        private static SynchronizationContext _callbackContext;

        public static ReleaseAvailableCallback ReleaseAvailable
        {
            get => _releaseAvailable;
            set
            {
                _releaseAvailable = value;
                _callbackContext = SynchronizationContext.Current;
            }
        }

        /// <summary>Switching on checks for a release.</summary>
        public static Task SetEnabledAsync(bool enabled)
        {
            if (enabled)
                CheckForRelease();
            return Task.CompletedTask;
        }

        private static void CheckForRelease()
        {
            var release = Environment.GetEnvironmentVariable("OBBEZO_RELEASE")?.Trim();
            var callback = _releaseAvailable;
            if (string.IsNullOrEmpty(release) || callback == null)
                return;
            var parts = release.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            var details = new ReleaseDetails
            {
                ShortVersion = parts[0],
                ReleaseNotesUrl = parts.Length > 1 ? new Uri(parts[1].Trim()) : null
            };
            if (_callbackContext != null)
                _callbackContext.Post(_ => callback(details), null);
            else
                callback(details);
        }
    }
}
