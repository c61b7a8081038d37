// Test-only stand-in for the Xamarin.Forms platform: Device and DependencyService need platform
// services before first use. Only what the rules under test reach (the assembly list that
// DependencyService scans) does anything.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SFDC.Models.Tests
{
    internal static class TestPlatform
    {
        private static readonly object Gate = new object();
        private static bool _set;

        /// <summary>
        /// Sets Device.PlatformServices once per process, under the lock. Later calls return at
        /// once, so test constructors and NewRepository can each call it.
        /// </summary>
        public static void Ensure()
        {
            lock (Gate)
            {
                if (_set) return;
                Device.PlatformServices = new Services();
                _set = true;
            }
        }

        private class Services : IPlatformServices
        {
            /// <summary>
            /// Because this is false, MainThread.IsMainThread is true, and actions passed to
            /// BeginInvokeOnMainThread run at once on the calling thread.
            /// </summary>
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => "Test";
            /// <summary>
            /// DependencyService scans these loaded assemblies, so the test assemblies must already
            /// be loaded.
            /// </summary>
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public void BeginInvokeOnMainThread(Action action) => action();
            /// <summary>
            /// A test that reaches any member throwing NotSupportedException fails with that
            /// exception.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            /// <summary>
            /// Every named size gives 14, whatever the element type.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }
    }
}
