/*
 * Sets up the departure screen for a case appointment by loading the layout, binding a view model
 * made by the container's factory, and loading its data; setup errors go to the app's shared error
 * handler.
 */
using System.Runtime.CompilerServices;
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.ViewModels;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Views
{
    public partial class CaseDeparturePage : SMContentPage
    {
        CaseDepartureVM ViewModel;
        WorkAppointment Appointment;
        public CaseDeparturePage(CaseAppointment app)
        {
            try
            {
                InitializeComponent();

                // The `as` cast yields null when the appointment is not a WorkAppointment, and
                // that null then reaches the factory.
                Appointment = app as WorkAppointment;


                BindingContext = ViewModel =
                    AppContainer.Container.Resolve<CaseDepartureVM.Factory>().Invoke(Appointment);
                ViewModel.LoadData();
            }
            catch (System.Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }

        }
    }

}
