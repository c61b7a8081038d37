using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    /// <summary>
    /// One equipment item of a case: its details (and asset attributes when shown), its reports
    /// page, and, when shown, its visit history fetched online.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentDetailsPage : TabbedPage
    {
        EquipmentDetailsVM ViewModel;
        EquipmentHistoryVM HistoryViewModel;

        public EquipmentDetailsPage(AppointmentEquipment item, WorkAppointment appointment, Page reportsPage, bool showHistory, bool showAssetAttributes)
        {
            InitializeComponent();
            BindingContext = ViewModel = AppContainer.Container.Resolve<EquipmentDetailsVM.Factory>()(item);
            DetailsPage.BindingContext = ViewModel;
            AssetAttributes.IsVisible = showAssetAttributes;

            // The reports tab comes second; there is none when no report exists or can be made.
            if (reportsPage != null)
            {
                if (string.IsNullOrEmpty(reportsPage.Title))
                    reportsPage.Title = "Reports";
                Children.Insert(1, reportsPage);
            }

            if (showHistory)
            {
                HistoryPage.BindingContext = HistoryViewModel = AppContainer.Container.Resolve<EquipmentHistoryVM.Factory>()(item.Equipment, appointment.ObbezoAppointmentID);
                // The history is fetched online the first time its tab is shown.
                HistoryPage.Appearing += async (sender, e) => await HistoryViewModel.OnAppearing();
            }
            else
            {
                Children.Remove(HistoryPage);
            }

            ViewModel.LoadData();
        }
    }
}
