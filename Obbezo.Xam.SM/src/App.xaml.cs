/*
 * Starts the app and manages its root page. The constructor registers the update-release callback,
 * gives the image loader an HttpClient that adds the app's headers to each request, builds the
 * container, subscribes to messages and hooks crash-report attachments. It then picks the first
 * page by whether a user login is stored. Static helpers swap Application.Current.MainPage on the
 * UI thread, wrapping bare pages in a navigation container. A background task then disposes the
 * replaced page tree. The BackButtonOverride event lets subscribers take over back navigation,
 * checked in subscription order.
 */
using FFImageLoading;
using FFImageLoading.Config;
using FormsToolkit;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Distribute;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Dependency;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Web;
using Obbezo.Xam.SM.Resources;
using Obbezo.Xam.SM.Views;
using Obbezo.Xam.SM.Views.Infrastructure;
using Syncfusion.Licensing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public static double DisplayScaleFactor = default(double);
        public static bool LoginError = false;
        public static string LoginErrorMessage = string.Empty;

        /// <summary>
        /// Uses a fresh ContainerSetup, so all construction logic lives in the overload below.
        /// </summary>
        public App() : this(new ContainerSetup())
        {
        }

        #region Back Button Events

        public event EventHandler<BackButtonOverrideArgs> BackButtonOverride;

        /// <summary>
        /// Returns true when default back handling should go ahead. Each handler gets its own fresh
        /// args object. The first handler that sets Override has its action awaited, and the method
        /// returns false; handlers after it are not invoked. Example: handler A leaves Override
        /// false and handler B sets it, so B's action runs and the result is false.
        /// </summary>
        public async Task<bool> TryGoBack()
        {
            if (BackButtonOverride == null)
                return true;

            foreach (Delegate @delegate in BackButtonOverride.GetInvocationList())
            {
                BackButtonOverrideArgs args = new BackButtonOverrideArgs();

                @delegate.DynamicInvoke(this, args);

                if (args.Override)
                {
                    // A null OverrideAction falls back to a completed task, so an override without
                    // an action just blocks the default back behaviour.
                    await (args.OverrideAction?.Invoke() ?? Task.CompletedTask);
                    return false;
                }
            }

            return true;
        }

        public class BackButtonOverrideArgs
        {
            public bool Override { get; set; }
            public Func<Task> OverrideAction { get; set; }
        }

        #endregion

        public App(ContainerSetup setup)
        {
            Distribute.ReleaseAvailable = new ReleaseAvailableCallback(ServiceReleaseAvailable);
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            InitializeComponent();

            var httpClient = new HttpClient(new HttpImageClientHandler());

            ImageService.Instance.Initialize(new Configuration
            {
                HttpClient = httpClient
            });

            // The container is built before the message subscriptions and the first page load,
            // which come after it in this constructor.
            AppContainer.Container = setup.CreateContainer();

            Subscriptions.SubscribeToMessages();

            // App Center calls this when it sends a crash report, to gather extra attachments.
            Crashes.GetErrorAttachments = GetErrorAttachs;

            LoadPages();
        }

        /// <summary>
        /// Stores the release link, version and flag on the IVersionNo service, then broadcasts
        /// UpdateAvailabilityChanged so listeners can react. Returning true tells App Center
        /// Distribute that the app handles the release notice itself instead of showing the SDK's
        /// default dialog.
        /// </summary>
        public bool ServiceReleaseAvailable(ReleaseDetails details)
        {
            IVersionNo u = DependencyService.Get<IVersionNo>();
            u.UpdateLink = details.ReleaseNotesUrl;
            u.UpdateVersion = details.ShortVersion;
            u.UpdateAvailable = true;

            MessagingCenter.Instance.Send(new object(), "UpdateAvailabilityChanged");

            return true;
        }

        public class HttpImageClientHandler : HttpClientHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // Headers are added before the base send, so every image download goes out with
                // the SMMobile application headers.
                BaseRestService.PopulateHeaders(request, BaseRestService.Applications.SMMobile);
                return base.SendAsync(request, cancellationToken);
            }
        }

        public class CustomErrorReport
        {
            public string Message { get; set; }
            public string InnerMessage { get; set; }
            public string InnerInnerMessage { get; set; }
            public string Company { get; set; }
            public string User { get; set; }
        }

        /// <summary>
        /// A stored login goes straight to the master page and messages the location tracker to
        /// start; otherwise the login page is shown.
        /// </summary>
        public async void LoadPages()
        {
            if (SMAppContext.Instance.CurrentUserLogin != null)
            {
                SetMainPage(new AppMasterPage());

                FormsToolkit.MessagingService.Current.SendMessage("StartTrackingLocation");
            }
            else
            {
                SetMainPage(new LoginPage());
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("App Started");
        }

        protected override void OnSleep()
        {
            base.OnSleep();

            Analytics.TrackEvent("App put to Background");
        }

        protected override void OnResume()
        {
            base.OnResume();
            Analytics.TrackEvent("App Resumed");
        }

        /// <summary>
        /// Returns the detail's navigation for a MasterDetailPage and null for any other root, so
        /// callers must check the result.
        /// </summary>
        public static INavigation GetCurrentNavigation()
        {
            if (Application.Current.MainPage is NavigationPage)
                return (Application.Current.MainPage as NavigationPage).Navigation;
            else if (Application.Current.MainPage is MasterDetailPage)
                return (Application.Current.MainPage as MasterDetailPage).Detail.Navigation;
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds one JSON text attachment with up to three levels of exception messages plus the
        /// current user's company and username. A null report still yields a serialized object with
        /// null fields. Failures inside the try leave the fields filled so far.
        /// </summary>
        public static IEnumerable<ErrorAttachmentLog> GetErrorAttachs(ErrorReport report)
        {
            string text = "";
            var t = new CustomErrorReport();
            t.Message = report?.Exception?.Message;
            if (report != null)
            {
                try
                {
                    if (report.Exception?.InnerException != null)
                    {
                        t.InnerMessage = report.Exception.InnerException.Message;
                        if (report.Exception.InnerException.InnerException != null)
                        {
                            t.InnerInnerMessage = report.Exception.InnerException.InnerException.Message;
                        }
                    }

                    var user = SMAppContext.Instance.CurrentUserLogin;
                    if (user != null)
                    {
                        t.Company = user.CompanyName;
                        t.User = user.Username;
                    }
                }
                catch (Exception)
                {
                    // give up.
                }
            }

            text = JsonConvert.SerializeObject(t);
            var attachments = new List<ErrorAttachmentLog>();
            if (!string.IsNullOrEmpty(text))
            {
                attachments.Add(ErrorAttachmentLog.AttachmentWithText(text, "error.txt"));
            }
            return attachments.ToArray();
        }

        /// <summary>
        /// Runs on a background task. A popped page that is IDisposable is disposed and its binding
        /// context is left alone; otherwise the context is disposed if it can be.
        /// </summary>
        private static async void App_Popped(object sender, NavigationEventArgs e)
        {
            await Task.Run(() =>
            {
                var u = (Application.Current.MainPage as NavigationPage).CurrentPage;

                if (e.Page is IDisposable)
                {
                    (e.Page as IDisposable).Dispose();
                    return;
                }

                if (e.Page.BindingContext is IDisposable)
                {
                    (e.Page.BindingContext as IDisposable).Dispose();
                }
            });
        }

        /// <summary>
        /// Runs the action inline on the UI thread; from another thread it is only queued, so it
        /// completes after this method returns.
        /// </summary>
        private static void InvokeOnMainThreadIfNecessary(Action action)
        {
            if (MainThread.IsMainThread)
                action();
            else
                MainThread.BeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// On UWP the page is built and set inside a main-thread callback, and the
        /// TaskCompletionSource makes the caller resume only after the swap. On other platforms
        /// pageFunc is awaited on the calling context.
        /// </summary>
        public static async Task SetMainPageAsync(Func<Task<Page>> pageFunc)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                var tcs = new TaskCompletionSource<bool>();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    SetMainPage(await pageFunc());
                    tcs.TrySetResult(true);
                });

                await tcs.Task;
            }
            else
            {
                SetMainPage(await pageFunc());
            }
        }

        /// <summary>
        /// Wrapping rules: a NavigationPage or MasterDetailPage is set as is, a LoginPage is
        /// wrapped in a plain NavigationPage, and anything else goes in an SMNavigationPage.
        /// Example: a plain ContentPage becomes the root of a new SMNavigationPage.
        /// </summary>
        public static void SetMainPage(Page page)
        {
            // Captured before the swap so the outgoing tree can be torn down afterwards.
            var oldPage = Current.MainPage;

            if (page is NavigationPage || page is MasterDetailPage)
            {
                InvokeOnMainThreadIfNecessary(() =>
                {
                    Current.MainPage = page;
                });
            }
            else if (page is LoginPage)
            {
                InvokeOnMainThreadIfNecessary(() =>
                {
                    Current.MainPage = new NavigationPage(page);
                });
            }
            else
            {
                InvokeOnMainThreadIfNecessary(() =>
                {
                    Current.MainPage = new SMNavigationPage(page);
                });
            }

            if (oldPage != null)
            {
                // Cleanup runs on a background task and ends with a forced garbage collection. For
                // a MasterDetailPage it disposes the page and its context, then walks both the
                // master and the detail stacks.
                Task.Run(() =>
                {
                    if (oldPage is MasterDetailPage)
                    {
                        var mdp = oldPage as MasterDetailPage;
                        (mdp as IDisposable)?.Dispose();

                        if (mdp.BindingContext is IDisposable contextDisposable)
                        {
                            contextDisposable.Dispose();
                        }

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            // The gesture flag is a UI property, so it is changed on the main
                            // thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                mdp.IsGestureEnabled = false;
                            });
                        }

                        DiposeNavStack(mdp.Master, 0);
                        DiposeNavStack(mdp.Detail, 0);
                    }
                    else
                    {
                        DiposeNavStack(oldPage, 0);
                    }

                    System.GC.Collect();
                });
            }
        }

        /// <summary>
        /// Only acts when the root is a MasterDetailPage. On iOS the swipe gesture is turned off
        /// while the menu is open and back on when it closes.
        /// </summary>
        public static void ToggleSlideOutMenu(bool open)
        {
            if (Application.Current.MainPage is MasterDetailPage)
            {
                (Application.Current.MainPage as MasterDetailPage).IsPresented = open;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = !open;
                }
            }
        }

        /// <summary>
        /// Recurses into each page in this page's navigation stack, then disposes the page itself.
        /// The level cap stops the walk: a call at level 5 breaks before recursing any further, but
        /// still disposes its own page.
        /// </summary>
        private static void DiposeNavStack(Page page, int level)
        {
            foreach (var item in page.Navigation.NavigationStack)
            {
                if (level >= 5)
                    break;

                if (item.Navigation != null)
                {
                    DiposeNavStack(item, level + 1);
                }
            }

            // Disposing the page and disposing its binding context are mutually exclusive, the
            // same rule App_Popped follows.
            if (page is IDisposable)
            {
                (page as IDisposable).Dispose();
                return;
            }

            if (page.BindingContext is IDisposable)
            {
                (page.BindingContext as IDisposable).Dispose();
            }
        }
    }
}
