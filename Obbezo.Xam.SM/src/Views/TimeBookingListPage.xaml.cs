/*
 * Shows the time bookings of one case appointment: the constructor builds a view model for it,
 * binds the page to it and starts loading in the background, and every appearance loads the data
 * again.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Autofac;
using Obbezo.Xam.SM.Models.Objects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.ViewModels;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeBookingListPage : SMContentPage
    {
        public TimeBookingListVM ViewModel;
        public TimeBookingListPage(CaseAppointment app)
        {
            // The container's factory delegate creates the view model for this appointment.
            ViewModel = AppContainer.Container.Resolve<TimeBookingListVM.Factory>()(app);
            InitializeComponent();
            // Bindings resolve against the view model set here.
            BindingContext = ViewModel;
            ViewModel.UpdateTimeBookingColor();

            // The load runs off the constructor, so the page is built without waiting for the
            // data.
            Task.Run(async () =>
            {

                await ViewModel.LoadData(true);

            });

        }


        protected override async void OnAppearing()
        {
            try
            {
                // Awaited first, so the base OnAppearing runs only after the load ends or its
                // error is handled.
                await ViewModel.LoadData(true);

            }
            catch (Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }


            base.OnAppearing();
        }

    }
}
