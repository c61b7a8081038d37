// Stand-in for FFImageLoading's image service: downloads images into a disk cache (the folder
// "ImageCache" in the data folder named by OBBEZO_DATA, default "data" under the current
// directory), through the HttpClient it was initialised with; a cached file younger than its cache
// duration is not fetched again. Running downloads can be cancelled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading.Config;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        private static readonly TimeSpan DefaultCacheDuration = TimeSpan.FromDays(30);

        private readonly List<ImageLoaderTask> _running = new List<ImageLoaderTask>();
        private Configuration _configuration = new Configuration();

        public static ImageService Instance { get; } = new ImageService();

        public void Initialize(Configuration configuration)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null) =>
            new TaskParameter(url, cacheDuration ?? DefaultCacheDuration);

        /// <summary>Cancels every running download the predicate picks.</summary>
        public void Cancel(Func<IImageLoaderTask, bool> predicate)
        {
            List<ImageLoaderTask> picked;
            lock (_running)
                picked = _running.Where(t => predicate(t)).ToList();
            foreach (var task in picked)
                task.Cancel();
        }

        internal async Task DownloadAsync(TaskParameter parameter)
        {
            if (string.IsNullOrEmpty(parameter.Path))
                throw new ArgumentException("No image URL given.");
            var file = CacheFile(parameter.Path);
            if (File.Exists(file) && File.GetLastWriteTimeUtc(file) + parameter.CacheDuration > DateTime.UtcNow)
                return;

            var task = new ImageLoaderTask(parameter.Path);
            lock (_running)
                _running.Add(task);
            try
            {
                var client = _configuration.HttpClient ?? SharedClient.Value;
                using (var response = await client.GetAsync(parameter.Path, task.Token).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    task.Token.ThrowIfCancellationRequested();
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    var temp = file + "." + Guid.NewGuid().ToString("N") + ".tmp";
                    File.WriteAllBytes(temp, bytes);
                    if (File.Exists(file))
                        File.Delete(file);
                    File.Move(temp, file);
                }
            }
            finally
            {
                lock (_running)
                    _running.Remove(task);
                task.Dispose();
            }
        }

        private static readonly Lazy<HttpClient> SharedClient = new Lazy<HttpClient>(() => new HttpClient());

        private static string CacheFile(string url)
        {
            string name;
            using (var sha = SHA256.Create())
                name = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(url)).Select(b => b.ToString("x2")));
            var folder = Environment.GetEnvironmentVariable("OBBEZO_DATA");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Directory.GetCurrentDirectory(), "data");
            return Path.Combine(Path.GetFullPath(folder), "ImageCache", name);
        }

        private class ImageLoaderTask : IImageLoaderTask, IDisposable
        {
            private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

            public ImageLoaderTask(string key)
            {
                Key = key;
            }

            public string Key { get; }

            public bool IsCancelled => _cancellation.IsCancellationRequested;

            public CancellationToken Token => _cancellation.Token;

            public void Cancel()
            {
                try
                {
                    _cancellation.Cancel();
                }
                catch (ObjectDisposedException)
                {
                    // Finished meanwhile.
                }
            }

            public void Dispose() => _cancellation.Dispose();
        }
    }

    /// <summary>What to load: the image's URL and how long its cached copy stays fresh.</summary>
    public class TaskParameter
    {
        /// <summary>
        /// Only the path and cache duration are kept, where the library's TaskParameter also takes
        /// fluent options such as downsampling, retries and transformations.
        /// </summary>
        internal TaskParameter(string path, TimeSpan cacheDuration)
        {
            Path = path;
            CacheDuration = cacheDuration;
        }

        public string Path { get; }

        public TimeSpan CacheDuration { get; }
    }

    public static class TaskParameterExtensions
    {
        /// <summary>Fetches the image into the disk cache without decoding it.</summary>
        public static Task DownloadOnlyAsync(this TaskParameter parameters) => ImageService.Instance.DownloadAsync(parameters);
    }
}

namespace FFImageLoading.Config
{
    /// <summary>
    /// Only the HttpClient option is held here; the library's Configuration carries many more
    /// settings, such as disk cache duration and memory cache size, that this stub does not have.
    /// </summary>
    public class Configuration
    {
        /// <summary>The client downloads go through (a plain HttpClient when not set).</summary>
        public HttpClient HttpClient { get; set; }
    }
}

namespace FFImageLoading.Work
{
    /// <summary>A running image download.</summary>
    public interface IImageLoaderTask
    {
        string Key { get; }

        bool IsCancelled { get; }

        void Cancel();
    }
}
