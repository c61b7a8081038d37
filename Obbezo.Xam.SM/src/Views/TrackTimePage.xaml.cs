/*
 * Shows a Xamarin.Forms page whose view model is built by an Autofac-resolved factory from an
 * appointment and time booking, and reloads that view model's data whenever the page appears,
 * sending any exception to the app context's error handler.
 */
using System;

using Autofac;

using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Obbezo.Xam.SM.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackTimePage : Obbezo.Xam.SM.Controls.SMContentPage
    {
        public Obbezo.Xam.SM.ViewModels.TrackTimeVM ViewModel;

        public TrackTimePage(Obbezo.Xam.SM.Models.Objects.CaseAppointment app, Obbezo.Xam.SM.Models.Objects.AppointmentTimeBooking timeBooking)
        {
            InitializeComponent();
            // The same instance is both binding context and ViewModel field, so OnAppearing loads
            // data into what the XAML bindings display.
            this.BindingContext = this.ViewModel = AppContainer.Container.Resolve<Obbezo.Xam.SM.ViewModels.TrackTimeVM.Factory>().Invoke(app, timeBooking);
        }

        protected override void OnAppearing()
        {
            try
            {
                // Runs on every appearance, including returns from other pages.
                this.ViewModel.LoadData();
            }
            catch (Exception ex)
            {
                Obbezo.Xam.SM.Models.Context.SMAppContext.Instance.HandleError(ex);
            }
        }
    }
}
