/*
 * Builds the arrival page for a case appointment, binding it to a view model made by an
 * Autofac-resolved factory with its second argument set to false.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SM.Controls;
using Autofac;
using Plugin.Media.Abstractions;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.ViewModels;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;

namespace Obbezo.Xam.SM.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CaseArrivalPageNoSignature : SMContentPage
	{
        private CaseArrivalVM ViewModel;
        private WorkAppointment Appointment;

        public CaseArrivalPageNoSignature(CaseAppointment app)
		{
            try
            {
                InitializeComponent();
                // The `as` cast yields null when the appointment is not a WorkAppointment, and
                // that null goes to the factory.
                Appointment = app as WorkAppointment;
                // The same view model instance serves as the binding context and is kept in the
                // field.
                BindingContext = ViewModel = AppContainer.Container.Resolve<CaseArrivalVM.Factory>()(Appointment, false);
            }
            catch (Exception ex)
            {
                // Exceptions from building the view or resolving the view model are passed to the
                // shared handler, so the constructor still returns.
                SMAppContext.Instance.HandleError(ex);
            }
        }
    }
}
