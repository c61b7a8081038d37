using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Views;
using Obbezo.Xam.SFDC.Views.Dashboard;
using Obbezo.Xam.SFDC.Views.Infrastructure;
using Obbezo.Xam.SFDC.Views.Menus;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC
{
    /// <summary>
    /// The shop-floor application: builds the container, picks the first page and holds the
    /// navigation members the pages and view models call. Pages before a login stand alone as the
    /// main page; after a login the main page is a master-detail page with the home menu as master
    /// and a navigation page (root: dashboard) as detail.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Operations collected on operation pages to be started together on the multi-start page.
        /// </summary>
        public static List<Models.Operation> ExtMultiStartList { get; } = new List<Models.Operation>();
        public static List<long> ExtMultiStartOpIds { get; } = new List<long>();

        /// <summary>
        /// Idle time after which a logged-in user is logged out when the server setting
        /// "AutoLogout" is on.
        /// </summary>
        public static readonly TimeSpan AutoLogoutTime = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Server settings stored by CollectServerSettings, by the type the code reads them as.
        /// </summary>
        static readonly string[] BooleanServerSettings =
        {
            "WOPInstalled", "ProjectsInstalled", "AutoLogout", "CreateTSEntriesFromDefaultProjects", "DisableMultiMode",
            "DisableOperationNotes", "DisableProjectsMode", "DisableShopFloor", "DisableTA", "DisableWorksOrderMode",
            "EnableHoliday", "EnableInspectionQuestions", "EnableSupplimentaryOperations", "EnableWorkPatternUse",
            "FullyComplete", "LockSettings", "SingleOperationOnly"
        };
        static readonly string[] TextServerSettings =
        {
            "TALicenseDetails", "SFDCLicenseDetails", "WAPTAURL", "LogoURL", "LockSettingsUserID", "SoftAPIVersionNumber"
        };

        static int autoLogoutGeneration;
        static string lastScanValue;

        public App() : this(new AppSetup())
        {
        }

        public App(AppSetup setup)
        {
            InitializeComponent();

            AppContainer.Container = setup.CreateContainer();

            VersionTracking.Track();

            Subscriptions.SubscribeToMessages();

            LoadPages();
        }

        /// <summary>
        /// A device that has a web API URL stored starts at the PIN page, which itself sends a
        /// device without a company to Settings; otherwise the URL is asked for first.
        /// </summary>
        public void LoadPages()
        {
            if (string.IsNullOrEmpty(AppContext.Instance.CurrentWebAPILogin))
                MainPage = new NavigationPage(new ConnectToAPIPage());
            else
                MainPage = new PINPage();
        }

        #region Main thread

        /// <summary>
        /// Navigation is often requested from work running on the thread pool, or from a page's
        /// own appearing; it is queued to the main thread, and the returned task ends when it has
        /// run.
        /// </summary>
        private static Task RunOnMainThread(Func<Task> action)
        {
            var tcs = new TaskCompletionSource<bool>();

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await action();
                    tcs.TrySetResult(true);
                }
                catch (Exception ex)
                {
                    // Most callers do not await the navigation, so a failure is reported here too.
                    AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "Navigation");
                    tcs.TrySetException(ex);
                }
            });

            return tcs.Task;
        }

        public static Task SetMainPage(Page page)
        {
            return RunOnMainThread(() =>
            {
                Current.MainPage = page;
                return Task.CompletedTask;
            });
        }

        #endregion

        #region Navigation

        /// <summary>
        /// The detail navigation of the master-detail page, or the main page's own navigation.
        /// </summary>
        private static INavigation DetailNavigation => (Current.MainPage as MasterDetailPage)?.Detail?.Navigation ?? Current.MainPage?.Navigation;

        /// <summary>
        /// The page the user sees: the top modal page, else the current page of the detail or main
        /// navigation page, else the main page.
        /// </summary>
        public static Page CurrentPage
        {
            get
            {
                var modalStack = Current.MainPage?.Navigation?.ModalStack;
                if (modalStack != null && modalStack.Count > 0)
                    return modalStack[modalStack.Count - 1];

                var root = (Current.MainPage as MasterDetailPage)?.Detail ?? Current.MainPage;
                return (root as NavigationPage)?.CurrentPage ?? root;
            }
        }

        public static Task PushPinPage()
        {
            return SetMainPage(new PINPage());
        }

        public static Task PushConnectToAPI()
        {
            return SetMainPage(new NavigationPage(new ConnectToAPIPage()));
        }

        /// <summary>
        /// From the menu the settings open over the dashboard; before a login they replace the
        /// current page. Saving them returns to the PIN page.
        /// </summary>
        public static Task PushSettings()
        {
            return RunOnMainThread(async () =>
            {
                if (Current.MainPage is MasterDetailPage mdp)
                {
                    mdp.IsPresented = false;
                    await mdp.Detail.Navigation.PushAsync(new Settings());
                }
                else
                {
                    Current.MainPage = new NavigationPage(new Settings());
                }
            });
        }

        public static Task PushHome()
        {
            return PopMasterDetailToRoot(new MenuPageHome(), new DashboardPage());
        }

        /// <summary>
        /// Shows the menu with the detail page as the only page of the detail navigation.
        /// </summary>
        public static Task PopMasterDetailToRoot(Page menu, Page detail)
        {
            return RunOnMainThread(() =>
            {
                Current.MainPage = new MasterDetailPage
                {
                    Master = menu,
                    Detail = new NavigationPage(detail),
                    IsPresented = false
                };
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Shows the menu with the detail page; when detailIsRoot is false the detail is pushed over
        /// the dashboard, so going back reaches it.
        /// </summary>
        public static Task PushMasterDetail(Page menu, Page detail, bool detailIsRoot)
        {
            return RunOnMainThread(async () =>
            {
                var navigation = new NavigationPage(detailIsRoot ? detail : new DashboardPage());

                Current.MainPage = new MasterDetailPage
                {
                    Master = menu,
                    Detail = navigation,
                    IsPresented = false
                };

                if (!detailIsRoot)
                    await navigation.PushAsync(detail);
            });
        }

        /// <summary>
        /// Pushes onto the detail navigation (the main page's navigation when there is no menu).
        /// </summary>
        public static Task PushDetailAsync(Page page)
        {
            return RunOnMainThread(async () =>
            {
                if (Current.MainPage is MasterDetailPage mdp)
                    mdp.IsPresented = false;

                await DetailNavigation.PushAsync(page);
            });
        }

        /// <summary>
        /// Goes back to the root of the detail navigation (the dashboard), then pushes the page, so
        /// the pages opened before are not kept under it.
        /// </summary>
        public static Task PopPushDetailAsync(Page page)
        {
            return RunOnMainThread(async () =>
            {
                if (Current.MainPage is MasterDetailPage mdp)
                    mdp.IsPresented = false;

                var navigation = DetailNavigation;
                if (navigation.NavigationStack.Count > 1)
                    await navigation.PopToRootAsync(false);

                await navigation.PushAsync(page);
            });
        }

        public static Task PopDetailAsync()
        {
            return RunOnMainThread(async () =>
            {
                var navigation = DetailNavigation;
                if (navigation.NavigationStack.Count > 1)
                    await navigation.PopAsync();
            });
        }

        public static Task PushModalAsync(Page page)
        {
            return RunOnMainThread(async () =>
            {
                await Current.MainPage.Navigation.PushModalAsync(page);
            });
        }

        public static Task PopDetailModalAsync()
        {
            return RunOnMainThread(async () =>
            {
                if (Current.MainPage.Navigation.ModalStack.Count > 0)
                    await Current.MainPage.Navigation.PopModalAsync();
            });
        }

        public static Task PushWorksOrders()
        {
            return PopPushDetailAsync(new WorksOrderList());
        }

        public static Task PushUserWorkToList()
        {
            return PopPushDetailAsync(new UserWorkToList());
        }

        public static Task PushJobCosting()
        {
            return PopPushDetailAsync(new JobCostingList());
        }

        public static Task PushActiveOperations()
        {
            return PopPushDetailAsync(new ActiveOperationsList());
        }

        public static Task PushMultiStart()
        {
            return PopPushDetailAsync(new MultiStart());
        }

        /// <summary>
        /// The holiday request page stands alone; closing it returns to the PIN page.
        /// </summary>
        public static Task PushHoliday()
        {
            return SetMainPage(new NavigationPage(new Holiday()));
        }

        /// <summary>
        /// The attendance page of the logged-in user, over the current page.
        /// </summary>
        public static Task PushTAPage()
        {
            return PushModalAsync(new AttendancePage());
        }

        #endregion

        #region Auto logout

        /// <summary>
        /// Restarts the idle period. When it runs out with no further reset and a user still logged
        /// in, the user is logged out and the PIN page shown. Does nothing unless the "AutoLogout"
        /// server setting is on.
        /// </summary>
        public static void ResetAutoLogout()
        {
            var generation = Interlocked.Increment(ref autoLogoutGeneration);

            if (!Preferences.Get("AutoLogout", false))
                return;

            Device.StartTimer(AutoLogoutTime, () =>
            {
                if (generation == autoLogoutGeneration && AppContext.Instance.CurrentUserLogin != null)
                {
                    AppContext.Instance.CurrentUserLogin = null;
                    PushPinPage();
                }

                return false;
            });
        }

        #endregion

        #region Scanning

        /// <summary>
        /// Opens the camera scanner over the current page and hands the first code read, resolved
        /// by the barcode service, to that page when it handles scans.
        /// </summary>
        public static async void ScanToolbarButtonClick()
        {
            try
            {
                lastScanValue = null;
                var scanHandler = CurrentPage as IScanHandler;
                var scanPage = new LoginQRScanPage(new ZXing.Mobile.MobileBarcodeScanningOptions { DelayBetweenContinuousScans = 1000 });

                scanPage.OnScanResult += (result) =>
                {
                    // The camera keeps reading the same code until the page is closed; a code is
                    // taken once per scanner, or again after a "BarcodeReset".
                    if (result?.Text == null || result.Text == lastScanValue)
                        return;

                    lastScanValue = result.Text;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            scanPage.IsScanning = false;
                            await PopDetailModalAsync();

                            if (scanHandler != null)
                                await HandleScan(scanHandler, result.Text, result.BarcodeFormat == ZXing.BarcodeFormat.QR_CODE);
                        }
                        catch (Exception ex)
                        {
                            AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "Scanning");
                        }
                    });
                };

                await PushModalAsync(scanPage);
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "Scanning");
            }
        }

        /// <summary>
        /// Hands a code read to a page that handles scans, resolved by the barcode service. A QR
        /// code the service does not know is a login QR code (a web API URL on the connection
        /// pages, a PIN or tag at sign-in).
        /// </summary>
        public static async Task HandleScan(IScanHandler scanHandler, string code, bool qr)
        {
            var barcode = await AppContainer.Container.Resolve<IBarcodeService>().Resolve(code, null);
            if (barcode.Type == BarcodeType.Unknown && qr)
                barcode.Type = BarcodeType.QRPin;
            await scanHandler.HandleScan(barcode);
        }

        /// <summary>
        /// Called when a page has finished with the last scan ("BarcodeReset"), so the same code
        /// can be taken again.
        /// </summary>
        public static void BarcodeReset()
        {
            lastScanValue = null;
        }

        #endregion

        #region Server settings

        /// <summary>
        /// Fetches the server's settings for the stored company and keeps them in Preferences,
        /// where the pages read them. A setting the server does not send is removed, so it reads as
        /// its default (off / empty).
        /// </summary>
        public static async Task CollectServerSettings(string webAPIURL)
        {
            try
            {
                var dataService = AppContainer.Container.Resolve<IWABDataService>();
                var settings = await dataService.GetSettings(webAPIURL, Preferences.Get("CompanyID", 0)) ?? new Dictionary<string, string>();

                foreach (var key in BooleanServerSettings)
                {
                    if (settings.TryGetValue(key, out var value))
                        Preferences.Set(key, bool.TryParse(value, out var on) && on);
                    else
                        Preferences.Remove(key);
                }

                foreach (var key in TextServerSettings)
                {
                    if (settings.TryGetValue(key, out var value))
                        Preferences.Set(key, value ?? string.Empty);
                    else
                        Preferences.Remove(key);
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "Collecting server settings");
            }
        }

        #endregion
    }
}
