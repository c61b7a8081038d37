/*
 * Lets the user get a file path, either from a general file picker or through the photo options
 * supplied by IImageRequiredCoordinator, and returns it as a FileResult marked as an image or not.
 * GetFilePath builds the list of offered sources from the GetFileTypes flags, skips the prompt
 * when there is only one source and otherwise shows a choice dialog; HandleMediaChoice then runs
 * the chosen source. Dialogs are sent as FormsToolkit messages and awaited through
 * TaskCompletionSource. Errors are passed to IErrorHandler and give a null result.
 */
using FormsToolkit;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Obbezo.Xam.SM.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Obbezo.Xam.SM.Models.Objects.Classes.ToastRequest;

namespace Obbezo.Xam.SM.UICoordinators
{
    public class FileRequiredCoordinator : IFileRequiredCoordinator
    {
        /// <summary>
        /// These labels are shown in the dialogs and are also the values that HandleMediaChoice
        /// compares against.
        /// </summary>
        const string PICK_FILE = "Pick File";
        const string CANCEL = "Cancel";

        IImageRequiredCoordinator ImageRequiredCoordinator { get; set; }
        IErrorHandler ErrorHandler { get; set; }

        public FileRequiredCoordinator(IErrorHandler errorHandler, IImageRequiredCoordinator imageRequiredCoordinator)
        {
            this.ImageRequiredCoordinator = imageRequiredCoordinator;
            this.ErrorHandler = errorHandler;
        }
        /// <summary>
        /// Extensions are compared without regard to case, so "scan.png" and "SCAN.PNG" both count
        /// as images.
        /// </summary>
        readonly ReadOnlyCollection<string> IMAGE_FILE_EXTENSIONS = new ReadOnlyCollection<string>(new List<string>
            {
                ".JPG", ".JPEG", ".JPE", ".BMP", ".GIF", ".PNG"
            });

        public async Task<FileResult> GetFilePath(String title, Obbezo.Xam.SM.Interfaces.GetFileTypes allowedFileTypes)
        {
            // Get a file system path to the file using the FilePicker
            try
            {
                TaskCompletionSource<FileResult> tcs = new TaskCompletionSource<FileResult>();
                // The Media plugin is initialized before any image option is listed or used.
                await CrossMedia.Current.Initialize();
                List<string> options = new List<string>();
                
                // With both flags set, the list is Pick File followed by the image coordinator's
                // options, which gives more than one entry and so a prompt.
                if (allowedFileTypes.HasFlag(GetFileTypes.File))
                {
                    options.Add(PICK_FILE);
                }
                if (allowedFileTypes.HasFlag(GetFileTypes.Photo))
                {
                    options.AddRange(ImageRequiredCoordinator.GetOptions());
                }
                // With no sources, the alert is sent without waiting for it to close, and the
                // result is null.
                if (options.Count == 0)
                {
                    FormsToolkit.MessagingService.Current.SendMessage("DisplayAlert",
                        new FormsToolkit.MessagingServiceAlert
                        {
                            Message = "No media options are available.",
                            Title = "Error",
                            Cancel = "OK"
                        });
                    tcs.TrySetResult(null);
                }
                else if (options.Count == 1)
                {
                    // Single option, no need to prompt.
                    var result = await HandleMediaChoice(options[0]);
                    tcs.TrySetResult(result);
                }
                else
                {
                    FormsToolkit.MessagingService.Current.SendMessage("DisplayBlockingQuestion",
                        new FormsToolkit.MessagingServiceChoice
                        {
                            Title = (string.IsNullOrEmpty(title) ? "Choose" : title),
                            Cancel = CANCEL,
                            Items = options.ToArray(),
                            OnCompleted = async (result) =>
                            {
                                try
                                {
                                    // The callback runs outside GetFilePath's try block, so its
                                    // errors are reported here and the awaited result becomes
                                    // null, rather than the task never completing.
                                    var file = await HandleMediaChoice(result);
                                    tcs.TrySetResult(file);
                                }
                                catch (Exception exc)
                                {

                                    ErrorHandler.HandleError(exc);
                                    tcs.TrySetResult(null);
                                }
                            }
                        });

                }
                // Waits for whichever branch completed tcs; in the prompt case, that happens only
                // when the dialog's callback runs.
                return await tcs.Task;
            }
            catch (Exception exc)
            {
                ErrorHandler.HandleError(exc);
                return null;
            }
        }

        /// <summary>
        /// Runs one chosen source: Cancel returns null, Pick File asks for a file through a
        /// DisplayAskFile message, and any other label goes to the image coordinator and yields
        /// IsImage true.
        /// </summary>
        async Task<FileResult> HandleMediaChoice(string option)
        {
            try
            {
                if (option == FileRequiredCoordinator.CANCEL)
                {
                    return null;
                }
                else if (option == FileRequiredCoordinator.PICK_FILE)
                {
                    TaskCompletionSource<string> tcs = new TaskCompletionSource<string>();

                    // Just normal file.
                    MessagingService.Current.SendMessage<Obbezo.Xam.Common.Models.Classes.MessagingServiceAskFile>("DisplayAskFile", new Obbezo.Xam.Common.Models.Classes.MessagingServiceAskFile
                    {
                        Title = "Attach File",
                        OnCompleted = (ans) =>
                        {
                            // An empty or missing answer becomes a null path.
                            if (!string.IsNullOrEmpty(ans))
                            {
                                tcs.TrySetResult(ans);
                            }
                            else
                            {
                                tcs.TrySetResult(null);
                            }
                        }
                    });
                    string fileName = await tcs.Task;
                    // IsImage is true only for a non-empty name ending in one of the listed
                    // extensions, so photo.jpeg is an image and notes.pdf is not; a cancelled pick
                    // still returns a FileResult, with Path null and IsImage false.
                    bool isImage = !string.IsNullOrEmpty(fileName) && IMAGE_FILE_EXTENSIONS.Any((c) => fileName.EndsWith(c, StringComparison.OrdinalIgnoreCase));
                    return new FileResult { Path = (await tcs.Task), IsImage = isImage};
                }
                else
                {
                    var file = await ImageRequiredCoordinator.HandleMediaChoice(option);
                    // If the image coordinator returns null, reading Path throws
                    // NullReferenceException, which the catch below turns into a warning toast and
                    // a null result.
                    return new FileResult { Path = file.Path, IsImage = true };
                }
            }
            catch (NullReferenceException cancelledSelect)
            {
                MessagingService.Current.SendMessage<ToastRequest>("DisplayToast", new ToastRequest(ToastType.Warning, "File Selection Failed", "No file was selected", 4));
                return null;
            }
            catch(Exception exc)
            {
                // Any other exception is rethrown unchanged to GetFilePath, whose handlers report
                // it and return null.
                throw;
            }
        }
    }
}
