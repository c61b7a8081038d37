/*
 * Shows one past appointment from an equipment item's history. The XAML is built first, then the
 * view model made by the container's factory from that history entry becomes the binding context.
 */
using Autofac;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure.Responses;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentHistoryDetailPage : SMContentPage
    {
        EquipmentHistoryDetailVM ViewModel;

        public EquipmentHistoryDetailPage(AppointmentHistory appHist)
        {
            InitializeComponent();
            BindingContext = ViewModel = AppContainer.Container.Resolve<EquipmentHistoryDetailVM.Factory>()(appHist);
        }
    }
}
