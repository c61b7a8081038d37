using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Dependency;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SM.Models.Tests
{
    /// <summary>
    /// The least of a platform Xamarin.Forms needs to resolve dependencies, run on one thread.
    /// </summary>
    internal class TestPlatformServices : IPlatformServices
    {
        /// <summary>
        /// With no invoke required and BeginInvokeOnMainThread running the action inline, work
        /// posted to the main thread runs on the caller's thread. Its effects are visible as soon
        /// as the call returns.
        /// </summary>
        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => action();
        /// <summary>
        /// Tickers, streams and isolated storage throw, so a test path that needs them fails at
        /// once instead of hanging.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => input;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) { }
        /// <summary>
        /// The callback is never called, so timer-driven work does not run in these tests.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) { }
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    /// <summary>
    /// Connections to one database file, like the phone's.
    /// </summary>
    public class FileSQLite : ISQLite
    {
        /// <summary>
        /// This is static and set once per process, so every sync or async connection opens the
        /// same file and sees the others' writes. The GUID keeps separate test runs from sharing a
        /// file.
        /// </summary>
        public static string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"sm-models-tests-{Guid.NewGuid():N}.db3");
        public SQLiteConnection GetConnection() => new SQLiteConnection(Path);
        public SQLiteAsyncConnection GetAsyncConnection() => new SQLiteAsyncConnection(Path);
    }

    public class NoDevice : IDeviceInfo
    {
        public string GetDeviceID() => "test-device";
    }

    /// <summary>
    /// One database, container and signed-in login for all tests.
    /// </summary>
    public static class TestApp
    {
        private static readonly object gate = new object();
        private static bool started;

        public static ILocalRepository Repo => AppContainer.Container.Resolve<ILocalRepository>();

        /// <summary>
        /// Every test may call this. Platform, dependency and container setup run only once, under
        /// the lock. The login is inserted and made current on every call, so each test can point
        /// it at its own server URL.
        /// </summary>
        public static void Start(string webAPIURL = "http://127.0.0.1:9/api/")
        {
            lock (gate)
            {
                if (!started)
                {
                    Device.PlatformServices = new TestPlatformServices();
                    DependencyService.Register<ISQLite, FileSQLite>();
                    DependencyService.Register<IDeviceInfo, NoDevice>();
                    var builder = new ContainerBuilder();
                    // SingleInstance: Repo returns the same repository on every resolve.
                    builder.RegisterType<SM_SQLLiteRepository>().As<ILocalRepository>().SingleInstance();
                    builder.RegisterType<ErrorHandler>().As<IErrorHandler>();
                    builder.RegisterType<Obbezo.Xam.SM.Models.UoW.UnitOfWork>().As<Obbezo.Xam.SM.Models.Interfaces.IUnitOfWork>();
                    AppContainer.Container = builder.Build();
                    started = true;
                }
                var login = new UserLogin { Username = "eng", AuthToken = "Basic ZW5nOnB3", CompanyID = 2, WebAPIURL = webAPIURL, UserID = 77, WarehouseID = 5 };
                Repo.Insert(login, false);
                SMAppContext.Instance.CurrentUserLogin = login;
            }
        }
    }
}
