/*
 * Hosts the dashboard screen and sends its buttons, barcode scans and work order search to the
 * view model or to App navigation helpers. Each time the page appears it prepares the dashboard,
 * checks for a single active operation and resets the search box. Logout clears the current user
 * login before showing the PIN page.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.ViewModels.Dashboard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;


namespace Obbezo.Xam.SFDC.Views.Dashboard
{
    public partial class DashboardPage : ViewPage<DashboardViewModel>, IScanHandler
    {
        public DashboardPage()
        {
            InitializeComponent();
        }

       
        /// <summary>
        /// Dashboard setup runs only when the OS is not Windows, but the active operation check
        /// runs on every platform and always after setup has finished.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                await ViewModel.SetupDashboard();
            }
            await ViewModel.CheckSingleActiveOperation();
            // Clearing the text and removing focus means a return to the dashboard starts with an
            // empty search field and no open keyboard.
            ViewModel.SearchText = string.Empty;
            WOSearchEntry.Unfocus();
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so back never leaves the dashboard; the
        /// user goes through logout instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        public async Task HandleScan(Barcode barcode)
        {
             ViewModel.HandleScan(barcode);
        }

        private void WorksOrders_Clicked(object sender, EventArgs e)
        {
            App.PopPushDetailAsync(new WorksOrderList());
        }

        private void UserWorkTo_Clicked(object sender, EventArgs e)
        {
            App.PopPushDetailAsync(new UserWorkToList());
        }

        private void Projects_Clicked(object sender, EventArgs e)
        {
            App.PopPushDetailAsync(new JobCostingList());
        }

        private void Machines_Clicked(object sender, EventArgs e)
        {
            App.PopPushDetailAsync(new MachineList());
        }

        private void UserActivty_Clicked(object sender, EventArgs e)
        {
            App.PopPushDetailAsync(new ActiveOperationsList());
        }

        private void Multi_Clicked(object sender, EventArgs e)
        {
            App.PushMultiStart();
        }

        private async void Logout_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            // The login is cleared after the auto-logout reset and before the PIN page is pushed,
            // so no user stays signed in behind the PIN page.
            AppContext.Instance.CurrentUserLogin = null;
            await App.PushPinPage();
        }

        private async void TALogout_Clicked(object sender, EventArgs e)
        {
            await App.PushTAPage();
        }

        private void Camera_Clicked(object sender, EventArgs e)
        {
            ViewModel.ScanCommand();
        }

        private void WOIcon_Tapped(object sender, EventArgs e)
        {
            ViewModel.SearchMode = false;
        }

        private async void WOSearchEntry_Completed(object sender, EventArgs e)
        {
            // A null or empty entry is ignored, so pressing return on a blank field starts no
            // search.
            if (!string.IsNullOrEmpty(WOSearchEntry.Text))
            {
                await ViewModel.SearchWorksOrder();
            }
        }

        private async void HolidayRequest(object sender, EventArgs e)
        {
           App.PushHoliday();

        }
    }
}
