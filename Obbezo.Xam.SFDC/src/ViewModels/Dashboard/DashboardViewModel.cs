/*
 * Drives the dashboard. It reads feature switches from device preferences into bindable flags,
 * keeps the user's active operation count, and turns a scanned or typed value into a detail page.
 * A scan goes HandleScan, then CheckWorkOrders, then CheckOperations, then CheckJobOperation, and
 * each stage runs only when the one before it found nothing. IsBusy is the shared guard:
 * HandleScan does nothing while it is set, so a caller that sets it must clear it before passing a
 * barcode on, as GoDirectToOperation does. CheckSingleActiveOperation refreshes ActiveCount, which
 * SetupDashboard reads when it decides whether attendance stays enabled.
 */
using Plugin.Media;
using Obbezo.Sage200.SFDC.WebAPI;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using FormsToolkit;

using s = Obbezo.Sage200.SFDC.WebAPI;
using rm = Obbezo.Sage200.SFDC.WebAPI.Models;
using Xamarin.Forms;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using System.Net.NetworkInformation;
using Obbezo.Xam.SFDC.Models;
using System.Net.Http;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Sage200.SFDC.WebAPI.Models;
using Obbezo.Sage200.SFDC.WebAPI.Models.Operations;
using Obbezo.Xam.SFDC.Models.WorksOrders;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels.Dashboard
{
    /// <summary>
    /// Dashboard View Model.
    /// </summary>
    public class DashboardViewModel : XamNavigationViewModel
    {
        bool attendanceAvailable;

        /// <summary>
        /// Gets or sets a value indicating whether attendance is available.
        /// </summary>
        public bool AttendanceAvailable 
        {
            get => attendanceAvailable;
            set {
                // Returning early on an unchanged value means bindings get a change notice only
                // when the flag really flips; the other properties here follow the same pattern.
                if (attendanceAvailable == value)
                    return;
                attendanceAvailable = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Derived from ActiveCount with no backing field, so ActiveCount's setter raises this
        /// property's change notice.
        /// </summary>
        public bool ActiveOperations
        {
            get
            {
                return ActiveCount > 0;
            }
        }

        bool wopAvailable;

        /// <summary>
        /// Gets or sets a value indicating whether works order production is available.
        /// </summary>
        public bool WOPAvailable
        {
            get => wopAvailable;
            set
            {
                if (wopAvailable == value)
                    return;
                wopAvailable = value;

                OnPropertyChanged();
            }
        }

        bool userWorkToAvailable;

        public bool UserWorkToAvailable
        {
            get => userWorkToAvailable;
            set
            {
                if (userWorkToAvailable == value)
                    return;
                userWorkToAvailable = value;

                OnPropertyChanged();
            }
        }

        bool projectsAvailable;

        /// <summary>
        /// Gets or sets a value indicating whether projects are available.
        /// </summary>
        public bool ProjectsAvailable
        {
            get => projectsAvailable;
            set
            {
                if (projectsAvailable == value)
                    return;
                projectsAvailable = value;

                OnPropertyChanged();
            }
        }

        bool multiModeAvailable;

        /// <summary>
        /// Gets or sets a value indicating whether multi mode is available.
        /// </summary>
        public bool MultiModeAvailable
        {
            get => multiModeAvailable;
            set
            {
                if (multiModeAvailable == value)
                    return;
                multiModeAvailable = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The holiday available.
        /// </summary>
        bool holidayAvailable;

        /// <summary>
        /// Gets or sets a value indicating whether holiday is available.
        /// </summary>
        public bool HolidayAvailable
        {
            get => holidayAvailable;
            set
            {
                if (holidayAvailable == value)
                    return;
                holidayAvailable = value;

                OnPropertyChanged();
            }
        }

        int activeCount;
        public int ActiveCount
        {
            get => activeCount;
            set
            {
                if (activeCount == value)
                    return;
                activeCount = value;

                // ActiveOperations is raised first because it depends on this value; for example,
                // going from 0 to 2 turns ActiveOperations from false to true.
                OnPropertyChanged(nameof(ActiveOperations));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// SetupDashboard only ever sets this to true, so once a camera is found the flag stays on
        /// for this view model.
        /// </summary>
        bool isCameraAvailable = false;
        public bool IsCameraAvailable
        {
            get => isCameraAvailable;
            set
            {
                if (isCameraAvailable == value)
                    return;
                isCameraAvailable = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The menu items.
        /// </summary>
        ObservableCollection<MenuItem> menuItems;

        /// <summary>
        /// Gets or sets the menu items.
        /// </summary>
        /// <value>The menu items.</value>
        public ObservableCollection<MenuItem> MenuItems
        {
            get => menuItems;
            set
            {
                // Equals on two collections compares references, so assigning a different
                // collection with the same items still replaces it and raises the notice.
                if (Equals(MenuItems, value))
                    return;
                menuItems = value;

                OnPropertyChanged();
            }
        }

        string searchText = string.Empty;
        public string SearchText
        {
            get => searchText;
            set
            {
                if (searchText == value)
                    return;
                searchText = value;

                OnPropertyChanged();
            }
        }

        bool searchMode = true;
        public bool SearchMode
        {
            get => searchMode;
            set
            {
                if (searchMode == value)
                    return;
                searchMode = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts enabled; SetupDashboard turns it off when neither required module is installed.
        /// </summary>
        bool menuEnabled = true;
        public bool MenuEnabled
        {
            get => menuEnabled;
            set
            {
                if (menuEnabled == value)
                    return;
                menuEnabled = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// SetupDashboard is started without awaiting, but it contains no await, so it runs to
        /// completion inside this constructor and every flag is set once construction returns.
        /// </summary>
        public DashboardViewModel(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
            SetupDashboard();
        }

        public async Task SetupDashboard()
        {
            IsBusy = true;

            // Each mode flag needs its module installed and its disable switch off; for example,
            // ProjectsInstalled true with DisableProjectsMode true leaves ProjectsAvailable false.
            ProjectsAvailable = Preferences.Get("ProjectsInstalled", false);
            WOPAvailable = Preferences.Get("WOPInstalled", false);

            if (ProjectsAvailable)
            {
                ProjectsAvailable = !Preferences.Get("DisableProjectsMode", false);
            }
            if (WOPAvailable)
            {
                WOPAvailable = !Preferences.Get("DisableWorksOrderMode", false);
                // UserWorkToAvailable is written only when works order production is installed;
                // otherwise it keeps its previous value.
                UserWorkToAvailable = Preferences.Get("UserWorkToOnly", false);
            }
            MultiModeAvailable = !Preferences.Get("DisableMultiMode", false);
            HolidayAvailable = Preferences.Get("EnableHoliday", false);

            if (Preferences.Get("TALicenseStringEnabled", false))
            {
                AttendanceAvailable = true;
            }
            else
            {
                AttendanceAvailable = false;
            }

            // Disable clock button if currently running operations
            if (ActiveCount > 0)
            {
                // ActiveCount here is whatever CheckSingleActiveOperation last stored, and a new
                // view model starts at 0, so during construction this branch only runs if the
                // count was already set.
                AttendanceAvailable = false;
            }

            // The media plugin check is skipped on Windows, which leaves IsCameraAvailable false
            // there.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var cam = CrossMedia.Current;

                if (cam.IsCameraAvailable || cam.IsTakePhotoSupported)
                    IsCameraAvailable = true;
            }

            IsBusy = false;

            // This reads the raw installed preferences rather than the mode flags, so turning both
            // modes off through their disable switches does not lock the menu.
            if (!Preferences.Get("WOPInstalled", false) && !Preferences.Get("ProjectsInstalled", false))
            {
                RequestAlert("Required Modules Missing", "Obbezo Manufacturing or Projects module required to use SFDC. Contact your Obbezo Administrator", "OK");
                MenuEnabled = false;
                return;
            }
        }
        /// <summary>
        /// Looks up the current user's running activity and, when there is any, replays the first
        /// entry's barcode as if it had been scanned; with no activity it only clears the busy
        /// flag.
        /// </summary>
        public async Task GoDirectToOperation()
        {
            IsBusy = true;

            List<ActiveOperation> activityList = new List<ActiveOperation>();
            try
            {
                await LoadAction(async () =>
                {
                    // The user ID comes from AppContext's current login, so a login must exist
                    // before this runs.
                    activityList = await DataService.GetUserActivity(AppContext.Instance.CurrentUserLogin.ID);
                }, "Collecting Active Operations...");
            }
            catch (Exception ex)
            {
                // The whole exception is concatenated into the message, not just ex.Message, so
                // the alert text includes its type and stack trace.
                RequestAlert("Collecting Operations Error", "Unable to collect operation details. Check connection and try again.\n\nError: " + ex, "OK");

                return;
            }

            if (activityList.Count >= 1)
            {
                Barcode barcode = new Barcode
                {
                    //Operation number
                    Value = activityList[0].Barcode
                };

                // Busy must be cleared before HandleScan, because HandleScan ignores calls while
                // IsBusy is set.
                IsBusy = false;
                HandleScan(barcode);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Ignored while busy so a second scan cannot start a parallel lookup. The busy flag is
        /// cleared when the lookup ends.
        /// </summary>
        public async void HandleScan(Barcode barcode)
        {
            if (!IsBusy)
            {
                IsBusy = true;

                await CheckWorkOrders(barcode, barcode.Value);
                // CheckWorkOrders catches its own exceptions, so this line is reached on both
                // success and failure.
                IsBusy = false;
            }
        }

        /// <summary> Searches Main SQL Server for Work Orders using web API client
        /// </summary>   
        /// <param name="barcode">reference to Barcode class</param>
        /// <param name="value">The given scan value passed by HandleScan</param>        
        public async Task CheckWorkOrders(Barcode barcode, string value)
        {
            try
            {
                await LoadAction(async () =>
                {
                    WorkOrder workOrder = await DataService.FindWorksOrder(value);
                    // A positive SiWorksOrderID marks a found order; any other value, such as 0,
                    // falls through to the operation lookup with the same barcode.
                    if (workOrder.SiWorksOrderID > 0)
                        App.PopPushDetailAsync(new Views.WorkOrderDetail(workOrder));
                    else
                        await CheckOperations(barcode);
                }, "Finding Work Order...");
            }
            catch (System.Exception)
            {
                IsBusy = false;
                RequestAlert("Workorder Error", "Failed during server Workorder check.\n\nCheck connection and try again.", "OK");
                // Publishes a BarcodeReset message after a failure, as CheckOperations and
                // CheckJobOperation do in their finally blocks.
                MessagingService.Current.SendMessage<string>("BarcodeReset", "Reset");
            }
        }


        /// <summary> Finds an Operation by barcode and then opens the Operation Detail Page
        /// </summary>
        /// <param name="barcode">reference to Barcode class</param>
        public async Task CheckOperations(Barcode barcode)
        {
            OperationDetails result;

            try
            {
                result = new OperationDetails();
                await LoadAction(async () =>
                {
                    // The server reply replaces the empty placeholder, and the check below treats
                    // a null reply the same as no match.
                    result = await DataService.GetOperationByBarcode(barcode.Value);
                }, "Finding by Operation Barcode...");

                // Any of the four parts missing counts as no match, so a partial reply never opens
                // the operation detail page.
                if (result == null || result.Operation == null || result.WorkOrder == null || result.OperationList == null)
                {
                    // Falls through to job operations only when the Projects module is installed,
                    // read from the raw preference rather than from ProjectsAvailable.
                    if (!Preferences.Get("ProjectsInstalled", false))
                    {
                        RequestAlert("Scan Warning", "Unable to find a Operation with ID: " + barcode.Value, "OK");
                        return;
                    }

                    await CheckJobOperation(barcode);
                    return;
                }

                App.PopPushDetailAsync(new Views.OperationDetail(result));
            }
            catch (Exception ex)
            {
                RequestAlert("Operation Error", "Failed during server Operation check.\n\nCheck connection and try again.\n\nError: " + ex.Message, "OK");
            }
            finally
            {
                // Runs on every exit, including after CheckJobOperation, which sends its own reset
                // as well.
                MessagingService.Current.SendMessage<string>("BarcodeReset", "Reset");
            }
        }

        /// <summary>
        /// Last stage of the scan chain, reached from CheckOperations only when Projects is
        /// installed and no operation matched.
        /// </summary>
        public async Task CheckJobOperation(Barcode barcode)
        {
            JobCostingDetails result;

            try
            {
                result = new JobCostingDetails();
                await LoadAction(async () =>
                {
                    result = await DataService.GetJobOperationDetails(barcode.Value);
                }, "Finding by Job Operation Barcode...");

                // Only JobOperation is checked; because this is the last stage, its warning names
                // all three kinds of lookup.
                if (result.JobOperation == null)
                {
                    RequestAlert("Scan Warning", "Unable to find a WorkOrder, Operation or Job Operation with ID: " + barcode.Value, "OK");
                    return;
                }

                App.PopPushDetailAsync(new Views.JobCostingDetail(result));
            }
            catch (Exception ex)
            {
                RequestAlert("Operation Error", "Failed during server Operation check.\n\nCheck connection and try again.\n\nError: " + ex.Message, "OK");
            }
            finally
            {
                MessagingService.Current.SendMessage<string>("BarcodeReset", "Reset");
            }
        }


        /// <summary>
        /// The 500 ms delay runs before the empty check. An empty search clears IsBusy and
        /// returns.
        /// </summary>
        public async Task SearchWorksOrder()
        {
            IsBusy = true;
            await Task.Delay(500);
            if (string.IsNullOrEmpty(SearchText)) { IsBusy = false; return; }
            {
                try
                {
                    WorkOrder result = new WorkOrder();
                    await LoadAction(async () =>
                    {
                        result = await DataService.FindWorksOrder(SearchText.Trim());
                    }, "Finding Work Order...");
                    // A found order is opened with PushDetailAsync, unlike the scan path, which
                    // uses PopPushDetailAsync.
                    if (result.SiWorksOrderID > 0)
                    {
                        App.PushDetailAsync(new Views.WorkOrderDetail(result));
                        return;
                    }

                    // Text that does not parse as a whole number, or parses to 0, stops here; for
                    // example 'WO12' fails to parse and leaves checkInt at 0, so no operation
                    // lookup is tried.
                    long checkInt = 0;
                    long.TryParse(SearchText, out checkInt);
                    if (checkInt == 0)
                    {
                        RequestAlert("Operation Check Error", "The search value is an incorrect format", "OK");
                        return;
                    }

                    // The trimmed text is wrapped in a Barcode so the operation and job operation
                    // stages of the scan chain can be reused.
                    Barcode barcode = new Barcode();
                    barcode.Value = SearchText.Trim();
                    await CheckOperations(barcode);
                }
                catch (System.Exception)
                {
                    RequestAlert("Workorder Error", "Failed during server Workorder check.\n\nCheck connection and try again.", "OK");
                }
                finally { IsBusy = false; }
            }
        }

        /// <summary>
        /// Refreshes ActiveCount for the logged-in user; it does nothing when neither mode is
        /// available or no user is logged in, and the count changes only when the call succeeds.
        /// </summary>
        public async Task CheckSingleActiveOperation()
        {
            if (ProjectsAvailable || WOPAvailable)
            {
                try
                {
                    await LoadAction(async () =>
                    {
                        if (AppContext.Instance.CurrentUserLogin != null)
                        {
                            // The user ID is sent as a string here, while GetUserActivity receives
                            // it without conversion.
                            int count = await DataService.GetActiveCount(AppContext.Instance.CurrentUserLogin.ID.ToString());
                            ActiveCount = count;
                        }
                    }, "Active Operations Check...");
                }
                catch
                {
                    RequestAlert("Error", "Unable to collect active operations", "OK");
                }
            }
        }

        public void ScanCommand()
        {
            App.ScanToolbarButtonClick();
        }

        /// <summary>
        /// Plain data for one dashboard menu entry, made only of auto-properties.
        /// </summary>
        public class MenuItem
        {
            public string Image { get; set; }

            public string Title { get; set; }

            public bool UseBadge { get; set; }

            public string TapEvent { get; set; }
        }

    }
}
