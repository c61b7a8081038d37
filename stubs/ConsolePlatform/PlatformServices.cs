// Console platform (stand-in for the phone's platform): what Xamarin.Forms asks of a platform —
// the UI thread, timers, the animation ticker, named sizes, system resources and device facts.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsolePlatform
{
    /// <summary>
    /// Answers Xamarin.Forms' platform questions for a console: thread checks, posted work and
    /// timers go to the UiThread it is given, while theme, platform name and every native size (100
    /// by 20) are fixed values, not read from a device.
    /// </summary>
    internal class PlatformServices : IPlatformServices
    {
        private readonly UiThread _ui;

        public PlatformServices(UiThread ui) { _ui = ui; }

        public bool IsInvokeRequired => !_ui.IsCurrent;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _ui.Post(action);

        public Ticker CreateTicker() => new ConsoleTicker(_ui);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Caption: return 12;
                default: return 16;
            }
        }

        /// <summary>
        /// Every name gives Color.Default, whereas Android's platform looks up its named system
        /// colours.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken);
                return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() =>
            new FolderStorage(Path.Combine(Environment.GetEnvironmentVariable("OBBEZO_DATA") ?? "data", "store"));

        /// <summary>
        /// Opening a URI or quitting only passes a line to Screen.Notice; nothing is launched or
        /// closed, unlike on a phone.
        /// </summary>
        public void OpenUriAction(Uri uri) => Screen.Notice("open " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => _ui.StartTimer(interval, callback);

        public void QuitApplication() => Screen.Notice("the app asked to quit");

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 20));
    }

    /// <summary>The app's own file store (an image cache, for one), in a folder of the data folder.</summary>
    internal class FolderStorage : IIsolatedStorageFile
    {
        private readonly string _root;

        public FolderStorage(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        private string Full(string path) => Path.Combine(_root, path.TrimStart('/', '\\'));

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>Animations finish at their first signal: a console has no frames to show.</summary>
    internal class ConsoleTicker : Ticker
    {
        private readonly UiThread _ui;
        private bool _enabled;

        public ConsoleTicker(UiThread ui) { _ui = ui; }

        protected override void EnableTimer()
        {
            _enabled = true;
            Signal();
        }

        protected override void DisableTimer() => _enabled = false;

        private void Signal() => _ui.Post(() =>
        {
            if (!_enabled) return;
            SendSignals(100000);
            if (_enabled) new Timer(_ => Signal(), null, 50, Timeout.Infinite);
        }, background: true);
    }

    internal class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var styles = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey,
                Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                styles[key] = new Style(typeof(Label));
            return styles;
        }
    }

    internal class ConsoleDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }
}
