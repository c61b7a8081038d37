/*
 * Displays the questions for one case appointment: the container's factory builds a view model
 * from the appointment, the page binds to it and loads it on the main thread, and any load error
 * is shown as an alert.
 */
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
            // The same instance serves the XAML bindings and ReloadData.
            this.BindingContext = ViewModel = Models.AppContainer.Container.Resolve<AppointmentQuestionsVM.Factory>()(appEq);
            // Constructors cannot await, so questions load asynchronously while the page is
            // already showing.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try { await ViewModel.LoadData(true); }
                catch (Exception ex) { await DisplayAlert("Error", ex.Message, "OK"); }
            });
        }

        /// <summary>
        /// Unlike the constructor's load, errors here reach the caller.
        /// </summary>
        async Task ReloadData() => await ViewModel.LoadData(true);

    }
}
