/*
 * Re-encodes an image as JPEG at the given quality beside the original file.
 */
using System.IO;
using Plugin.Media.Abstractions;
using SkiaSharp;

namespace Obbezo.Xam.SM.Helpers
{
    public static class ImageHelper
    {
        public static MediaFile CompressImage(MediaFile InputFile, int Quality = 92)
        {
            // For example, /x/photo.png gives /x/photo_compressed.jpg, and File.Create overwrites
            // any file already there.
            string OutputPath = Path.Combine(Path.GetDirectoryName(InputFile.Path), Path.GetFileNameWithoutExtension(InputFile.Path) + "_compressed.jpg");

            using (var inputStream = File.OpenRead(InputFile.Path))
            using (var outputStream = File.Create(OutputPath))
            {
                var codec = SKBitmap.Decode(inputStream);

                codec.Encode(SKEncodedImageFormat.Jpeg, Quality).SaveTo(outputStream);

                // Each stream request reopens the output path, because the using block closes the
                // write stream.
                return new MediaFile(OutputPath, () => File.OpenRead(OutputPath));
            }
        }
    }
}
