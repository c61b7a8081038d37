using FormsToolkit;
using System;
using System.Threading.Tasks;
using ZXing.Net.Mobile.Forms;
using ZXing;
using Xamarin.Forms;
using System.Linq;

namespace Obbezo.Xam.SM.DeviceFeatures
{
    public class CameraScan
    {
        /// <summary>
        /// Returns the scanned text, or an empty string when there is no camera or the page is left
        /// without a scan.
        /// </summary>
        public static async Task<string> BarcodeRequested(INavigation nav)
        {
            var tcs = new TaskCompletionSource<string>();
            // Stays null unless a scan arrives; then the caller also waits for the page to be
            // popped.
            TaskCompletionSource<bool> closingAfterScanTask = null;



            if (Plugin.Media.CrossMedia.Current.IsCameraAvailable)
            {
                bool scannerClosed = false;
                var scanner = new ZXingScannerPage(new ZXing.Mobile.MobileBarcodeScanningOptions
                {
                    //not to spam on continouse scan
                    DelayBetweenContinuousScans = 5000
                });

                // Leaving the page without scanning completes with empty text; after a scan this
                // TrySetResult does nothing.
                scanner.Disappearing += (sender, e) =>
                {
                    scannerClosed = true;
                    tcs.TrySetResult("");
                };

                scanner.OnScanResult += (result) =>
                {
                    try
                    {
                        // Stop scanning first so no second result arrives while the page closes.
                        scanner.IsScanning = false;

                        // Assigned before the result is set, because continuations of tcs may run
                        // at once and must see it.
                        closingAfterScanTask = new TaskCompletionSource<bool>();
                        tcs.TrySetResult(result.Text);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Only close if the page is top most otherwise it will close the wrong stack
                            // Most likely cause of this situation is a that the close call from the phone's back button
                            // came slightly late so closing has been done automatically by the continous scan setting but the phone side
                            // was not yet aware of this and will call close again so the call must be ignored to prevent closing the wrong view
                            if (nav.NavigationStack.Last() == scanner)
                                await nav.PopAsync();
                            closingAfterScanTask.TrySetResult(true);
                        });

                    }
                    catch (Exception)
                    {
                    }
                };

                // Polls every second and stops only once scanning is off and the page has
                // disappeared.
                Device.StartTimer(new System.TimeSpan(0, 0, 0, 1, 0), () =>
                {
                    if (scanner.IsScanning)
                    {
                        // Keep forcing autofocus after about 1 second or so otherwise it won't do it repetitively
                        scanner.AutoFocus();
                    }
                    else if (scannerClosed) return false;

                    return true;
                });

                // Push completes when the page is shown; the result arrives later through tcs.
                await nav.PushAsync(scanner);
            }
            else
            {
                MessagingService.Current.SendMessage<MessagingServiceAlert>("DisplayAlert", new MessagingServiceAlert
                {
                    Message = "No Camera detected",
                    Title = "Error",
                    Cancel = "OK"
                });

                // Without a camera the result is empty and no page is pushed.
                tcs.TrySetResult("");

            }


            string serial = await tcs.Task;

            if (closingAfterScanTask != null)
            {
                await closingAfterScanTask.Task;
            }

            return serial;
        }
    }
}
