/*
 * Checks, on Android only, whether the app's API version, read from the assembly informational
 * version, matches the API version reported by the server; if it does not, it shows an alert and
 * then opens an update URL. The returned task is true only after the mismatch alert has been
 * dismissed, while matching versions and other platforms get false at once.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using FormsToolkit;
using Obbezo.Xam.SM.Models.UoW;
using System.Reflection;
using System;

namespace Obbezo.Xam.SM.UICoordinators
{
    public static class AppUpdateUICoordinator
    {
        public static async Task<bool> UpdateIfRequired(int serverAPIVersion,string updateUrl)
        {
            var tcs = new TaskCompletionSource<bool>();
            // Other platforms skip the check entirely and always receive false.
            if (Device.RuntimePlatform == Device.Android)
            {
                // The assembly informational version is a whole number, read without its "+…" build suffix.
                var aver = typeof(UnitOfWork).GetTypeInfo().Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
                // Takes the part before '+', so "42+a1b2" gives 42; a prefix that is not an
                // integer makes Int32.Parse throw.
                var apiVersion = Int32.Parse(aver.Split('+')[0]);


                // When the caller passes no URL, a default distribution address is built from the
                // server's API version.
                if (string.IsNullOrEmpty(updateUrl))
                {
                    updateUrl = "https://install.appcenter.ms/orgs/example-org/apps/service-release-18/distribution_groups/api-" + serverAPIVersion.ToString();
                }
                if (apiVersion!= serverAPIVersion)
                {

                    // Example: app 3 with server 5 gives the upgrade text, and app 5 with server 3
                    // gives the downgrade text.
                    string msg = apiVersion < serverAPIVersion ?
                        $"The App API Version ({apiVersion}) is below the Server API Version ({serverAPIVersion}). Please upgrade your app to a version supporting API Version {serverAPIVersion}. " :
                        $"The App API Version ({apiVersion}) is higher than the Server API Version ({serverAPIVersion}). Please downgrade your app to a version supporting API Version {serverAPIVersion}.";
                    MessagingService.Current.SendMessage<MessagingServiceAlert>("DisplayAlert", new MessagingServiceAlert
                    {
                        Title = "Version Mismatch",
                        Message = msg,
                        Cancel = "OK",
                        OnCompleted = () => {
                            // The caller's await resumes only when the alert is dismissed, and the
                            // update link is opened at that same moment.
                            tcs.TrySetResult(true);
                            Device.OpenUri(new Uri(updateUrl));
                        }
                    });
                }
                else
                {
                    tcs.TrySetResult(false);
                }

                
            }
            else
            {
                tcs.TrySetResult(false);
            }
            return await tcs.Task;
        }
    }
}
