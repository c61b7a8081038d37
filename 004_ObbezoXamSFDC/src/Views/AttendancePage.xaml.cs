using System;
using System.Linq;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendancePage : ViewPage<AttendancePageVM>
    {
        public AttendancePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears any busy state left from an earlier visit when the page shows again.
            ViewModel.IsBusy = false;
        }

        protected override bool OnBackButtonPressed()
        {
            App.PushPinPage();
            // Returning true stops the platform's default back navigation, so back always leads to
            // the PIN page.
            return true;
        }

        void ClockInBtn(object sender, EventArgs e)
        {
            ViewModel.ClockedOutLayout = false;
            ViewModel.SetupClockIn();
        }

        void ClockOutBtn(object sender, EventArgs e)
        {
            var button = (Syncfusion.XForms.Buttons.SfButton)sender;
            // First throws if no reason matches; CommandParameter must be a boxed int equal to
            // some ReasonID, or the cast fails.
            ViewModel.SelectedReason = ViewModel.LeavingList.First(r => r.ReasonID == (int)button.CommandParameter);
            ViewModel.ClockOut.Execute(false);
            }
    }
}
