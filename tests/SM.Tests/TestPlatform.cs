using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Models.Dependency;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SM.Tests
{
    /// <summary>
    /// The least of a platform that Xamarin.Forms needs to build pages and run view models in a
    /// test: work posted to the main thread runs at once on the calling thread, timers and
    /// animations are not run, and the local database is a fresh SQLite file per test.
    /// </summary>
    internal static class TestPlatform
    {
        private static readonly object Gate = new object();
        private static bool _initialised;

        public static void Init()
        {
            lock (Gate)
            {
                if (_initialised)
                    return;
                _initialised = true;
                Device.PlatformServices = new Services();
                Device.Info = new Info();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                DependencyService.Register<ISQLite, TestSQLite>();
            }
        }

        /// <summary>
        /// Points the app's database at a new, empty file.
        /// </summary>
        public static void NewDatabase()
        {
            TestSQLite.Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sm-tests-" + Guid.NewGuid().ToString("N") + ".db3");
        }

        private class Services : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => new NoTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) { }
            public void StartTimer(TimeSpan interval, Func<bool> callback) { }
            public void QuitApplication() { }
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        }

        private class NoTicker : Ticker
        {
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        private class Info : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        public class TestSQLite : ISQLite
        {
            public static string Path;
            public SQLiteConnection GetConnection() => new SQLiteConnection(Path);
            public SQLiteAsyncConnection GetAsyncConnection() => new SQLiteAsyncConnection(Path);
        }
    }
}
