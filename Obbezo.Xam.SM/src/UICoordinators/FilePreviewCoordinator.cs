using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Views.Infrastructure;
using Xamarin.Essentials;

namespace Obbezo.Xam.SM.UICoordinators
{
    /// <summary>
    /// Shows a file to the user: an image on the attachment page inside the app, any other file in
    /// the device's viewer for its type.
    /// </summary>
    public static class FilePreviewCoordinator
    {
        static readonly string[] IMAGE_FILE_EXTENSIONS = { ".JPG", ".JPEG", ".JPE", ".BMP", ".GIF", ".PNG" };

        public static async Task PreviewFile(Attachment attachment)
        {
            if (attachment.IsImage)
            {
                await App.GetCurrentNavigation().PushAsync(new AttachmentDetailPage(attachment));
            }
            else
            {
                await OpenExternally(attachment.IsLocal ? attachment.Path : attachment.AccessPath);
            }
        }

        /// <summary>
        /// A question's file answer: a photo taken in the app is always an image, an uploaded file
        /// only when its extension says so.
        /// </summary>
        public static async Task PreviewFile(string file, bool isUpload)
        {
            if (string.IsNullOrEmpty(file))
                return;

            var extension = Path.GetExtension(file);
            bool isImage = !isUpload || IMAGE_FILE_EXTENSIONS.Contains(extension.ToUpperInvariant());
            bool isLocal = File.Exists(file);

            await PreviewFile(new Attachment
            {
                Path = file,
                AccessPath = file,
                FileName = Path.GetFileName(file),
                FileType = extension.TrimStart('.').ToUpperInvariant(),
                ContentType = isImage ? "image/" + extension.TrimStart('.').ToLowerInvariant() : "application/octet-stream",
                Location = isLocal ? Attachment.LocationType.Offline : Attachment.LocationType.Online,
                LastModified = isLocal ? File.GetLastWriteTime(file) : (DateTime?)null
            });
        }

        private static async Task OpenExternally(string location)
        {
            if (string.IsNullOrEmpty(location))
                throw new FileNotFoundException("The file has no location to open.");

            var uri = Uri.TryCreate(location, UriKind.Absolute, out var absolute) ? absolute : new Uri(Path.GetFullPath(location));
            await Launcher.OpenAsync(uri);
        }
    }
}
