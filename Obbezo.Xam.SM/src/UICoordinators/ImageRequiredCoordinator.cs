/*
 * Offers and carries out photo and video capture choices through the Plugin.Media CrossMedia
 * singleton. A caller first gets the available labels from GetOptions and shows them to the user.
 * It then passes the chosen label back to HandleMediaChoice, which matches it against the same
 * constants and returns the resulting MediaFile. Photos are recompressed with a JPEG quality read
 * from device preferences, while videos are returned as captured.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FormsToolkit;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Obbezo.Xam.SM.Helpers;
using Obbezo.Xam.SM.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Xamarin.Essentials;

namespace Obbezo.Xam.SM.UICoordinators
{
    public class ImageRequiredCoordinator : IImageRequiredCoordinator
    {
        IErrorHandler ErrorHandler { get; set; }
        public ImageRequiredCoordinator(IErrorHandler errorHandler)
        {
            this.ErrorHandler = errorHandler;
        }

        /// <summary>
        /// These labels are both the values GetOptions returns and the case values
        /// HandleMediaChoice switches on, so changing one string changes both what is shown and
        /// what is matched.
        /// </summary>
        const string PICK_PHOTO = "Pick Photo";
        const string TAKE_PHOTO = "Take Photo";
        const string PICK_VIDEO = "Pick Video";
        const string TAKE_VIDEO = "Take Video";

        /// <summary>
        /// Only photo labels are listed, with take before pick. The list is empty when the device
        /// neither has a usable camera nor supports picking; for example, a camera present with
        /// capture unsupported and no picker gives no entries.
        /// </summary>
        public IEnumerable<string> GetOptions()
        {
            var options = new List<string>();

            if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
            {
                options.Add(TAKE_PHOTO);
            }
            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                options.Add(PICK_PHOTO);
            }

            return options;
        }

       

        public async Task<MediaFile> HandleMediaChoice(string option)
        {
            MediaFile file = null;

            // Quality comes from the JpegCompressRate preference and falls back to 92 when none is
            // stored.
            int pictureQuality = Preferences.Get("JpegCompressRate", 92);

            #region switch

            switch (option)
            {

                #region pick a photo

                case PICK_PHOTO:

                    file = await CrossMedia.Current.PickPhotoAsync();

                    file = ImageHelper.CompressImage(file, pictureQuality);
                    break;

                #endregion

                #region take a photo

                case TAKE_PHOTO:

                    // A NullReferenceException during capture or compression is caught and
                    // reported as an info toast saying no photo was taken, instead of propagating;
                    // the method then returns whatever file holds at that point.
                    try
                    {
                        // The captured photo is also saved to the device album under the named
                        // directory, with cropping turned off.
                        var options = new StoreCameraMediaOptions
                        {
                            SaveToAlbum = true,
                            AllowCropping = false,
                            Directory = "Obbezo Service Manager"
                        };

                        file = await CrossMedia.Current.TakePhotoAsync(options);

                        file = ImageHelper.CompressImage(file, pictureQuality);
                    }
                    catch (NullReferenceException)
                    {
                        MessagingService.Current.SendMessage("DisplayToast",
                            new Models.Objects.Classes.ToastRequest(Models.Objects.Classes.ToastRequest.ToastType.Info,
                            "Photo Capture Failed", "No photo was taken", Models.Objects.Classes.ToastRequest.ToastLength.Long));
                    }
                    break;

                #endregion

                #region pick a Video

                case PICK_VIDEO:

                    file = await CrossMedia.Current.PickVideoAsync();

                    break;

                #endregion

                #region take a Video

                case TAKE_VIDEO:



                    var optionsVideo = new StoreVideoOptions
                    {
                        SaveToAlbum = true,
                        AllowCropping = false,
                        Directory = "Obbezo Service Manager"
                    };


                    file = await CrossMedia.Current.TakeVideoAsync(optionsVideo);
                    break;
                #endregion

                #region Default

                // Any unrecognised label, including null, returns null without calling the media
                // plugin.
                default:
                    return null;

                    #endregion
            }
            #endregion

            return file;


        }

        /// <summary>
        /// Maps a size name to a PhotoSize case-sensitively; any other text, such as "small" or
        /// "Huge", maps to Large, so the Small initialiser is always overwritten.
        /// </summary>
        PhotoSize PicSize(string picSize)
        {
            PhotoSize size = PhotoSize.Small;
            switch (picSize)
            {
                case "Small":
                    size = PhotoSize.Small;
                    break;
                case "Medium":
                    size = PhotoSize.Medium;
                    break;
                case "Large":
                    size = PhotoSize.Large;
                    break;
                case "Full":
                    size = PhotoSize.Full;
                    break;
                case "Custom":
                    size = PhotoSize.Custom;
                    break;
                default:
                    size = PhotoSize.Large;
                    break;
            }

            return size;
        }


    }
}
