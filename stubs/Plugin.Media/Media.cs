// Stand-in for the Xam.Plugin.Media package (not served here): camera and gallery access. There is
// no camera or gallery here: each is available only when the platform supplies the file it gives.
// CrossMedia.TakePhotoPath / TakeVideoPath / PickPhotoPath / PickVideoPath, when set, are asked for
// a path (null means the user cancelled); unset, that action is not available (IsCameraAvailable
// and IsTakePhotoSupported follow TakePhotoPath, IsPickPhotoSupported follows PickPhotoPath) and
// gives null. Each call writes one line to the console saying what it did.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();

        /// <summary>Set by the platform to stand for the camera; returns the photo's path or null.</summary>
        public static Func<Task<string>> TakePhotoPath { get; set; }

        /// <summary>Set by the platform to stand for the video camera; returns the video's path or null.</summary>
        public static Func<Task<string>> TakeVideoPath { get; set; }

        /// <summary>Set by the platform to let the user pick a photo; returns its path or null.</summary>
        public static Func<Task<string>> PickPhotoPath { get; set; }

        /// <summary>Set by the platform to let the user pick a video; returns its path or null.</summary>
        public static Func<Task<string>> PickVideoPath { get; set; }
    }

    internal class MediaImplementation : IMedia
    {
        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => CrossMedia.TakePhotoPath != null;

        public bool IsTakePhotoSupported => CrossMedia.TakePhotoPath != null;

        public bool IsPickPhotoSupported => CrossMedia.PickPhotoPath != null;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Get(CrossMedia.TakePhotoPath, "take photo");

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => Get(CrossMedia.TakeVideoPath, "take video");

        public Task<MediaFile> PickPhotoAsync() => Get(CrossMedia.PickPhotoPath, "pick photo");

        public Task<MediaFile> PickVideoAsync() => Get(CrossMedia.PickVideoPath, "pick video");

        private static async Task<MediaFile> Get(Func<Task<string>> source, string action)
        {
            if (source == null)
            {
                Console.WriteLine($"[Plugin.Media] {action}: not available, no file");
                return null;
            }
            var path = await source();
            Console.WriteLine(path == null ? $"[Plugin.Media] {action}: cancelled" : $"[Plugin.Media] {action}: {path}");
            return path == null ? null : new MediaFile(path, () => File.OpenRead(path));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync();
        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);
        Task<MediaFile> PickVideoAsync();
    }

    /// <summary>A photo or video file, with the way to open it.</summary>
    public class MediaFile
    {
        private readonly Func<Stream> _streamGetter;

        public MediaFile(string path, Func<Stream> streamGetter)
        {
            Path = path;
            _streamGetter = streamGetter;
        }

        public string Path { get; }

        public Stream GetStream() => _streamGetter();
    }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public bool? AllowCropping { get; set; }
        public CameraDevice DefaultCamera { get; set; }
    }

    public class StoreVideoOptions : StoreCameraMediaOptions
    {
    }

    public enum CameraDevice
    {
        Rear,
    }

    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom,
    }
}
