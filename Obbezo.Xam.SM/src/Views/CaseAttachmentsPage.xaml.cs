/*
 * Shows a case appointment's attachments: the constructor gets a view model from the container's
 * factory and binds it, and each appearance reloads its data.
 */
using Autofac;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CaseAttachmentsPage : SMContentPage
	{
		CaseAttachmentsVM ViewModel;
		WorkAppointment Appointment;
		public CaseAttachmentsPage(CaseAppointment app)
		{
			try
			{
				InitializeComponent();
				// The as cast yields null when app is not a WorkAppointment, and that null is then
				// passed to the factory.
				Appointment = app as WorkAppointment;
				BindingContext = ViewModel = AppContainer.Container.Resolve<CaseAttachmentsVM.Factory>()(Appointment);
			}
			catch (Exception ex)
			{
				SMAppContext.Instance.HandleError(ex);
			}
		}

		protected override async void OnAppearing()
		{
			try
			{
				await ViewModel.LoadData(true);
			}
			catch (Exception ex)
			{
				SMAppContext.Instance.HandleError(ex);
			}
		}
	}
}
