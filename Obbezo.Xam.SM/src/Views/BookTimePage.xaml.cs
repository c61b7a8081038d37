/*
 * Builds an appointment time-booking page whose view model comes from a container-resolved factory
 * given the appointment and booking, then loads its data right away and passes any load exception
 * to the app's shared error handler.
 */
using System;
using Autofac;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BookTimePage : SMContentPage
	{
		public BookTimeVM ViewModel;
		public BookTimePage (CaseAppointment app, AppointmentTimeBooking timeBooking)
		{
			InitializeComponent();

            // One instance serves as both the XAML binding context and the public ViewModel field,
            // so callers using the field see what the page binds to.
            BindingContext = ViewModel = AppContainer.Container.Resolve<BookTimeVM.Factory>().Invoke(app,timeBooking);

            // Get the data
            try
            {
                ViewModel.LoadData();
            }
            catch (Exception ex)
            {
                // The load exception is not rethrown here.
                SMAppContext.Instance.HandleError(ex);
            }
        }
	}
}
