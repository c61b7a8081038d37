/*
 * Lists the reports of one equipment item on an appointment, with a view model made by the
 * container's factory from both.
 */
using Autofac;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentReportsListPage : SMContentPage
    {
        EquipmentReportsListVM ViewModel;

        public EquipmentReportsListPage(AppointmentEquipment equip, CaseAppointment apt)
        {
            InitializeComponent();
            BindingContext = ViewModel = AppContainer.Container.Resolve<EquipmentReportsListVM.Factory>()(equip, apt);
        }

        /// <summary>
        /// Reloads on every appearance, so a report just made or changed shows on return.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The true argument and the reload on every appearance make a report just made or
            // changed elsewhere show on return.
            await ViewModel.LoadData(true);
        }
    }
}
