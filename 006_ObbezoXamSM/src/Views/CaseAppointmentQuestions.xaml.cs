using Autofac;
using Obbezo.Xam.SM.ViewModels;
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    using Models.Objects;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaseAppointmentQuestions : Controls.SMContentPage
    {
        AppointmentQuestionsVM ViewModel;
        public CaseAppointmentQuestions(CaseAppointment appEq)
        {
            InitializeComponent();
            // The factory ties the view model to this appointment.
            this.BindingContext = ViewModel = Models.AppContainer.Container.Resolve<AppointmentQuestionsVM.Factory>()(appEq);
            // Constructors cannot await, so questions load in the background while the page is
            // already showing.
            Task.Run(async () => await ViewModel.LoadData(true));
        }

        async Task ReloadData() => await ViewModel.LoadData(true);

    }
}
