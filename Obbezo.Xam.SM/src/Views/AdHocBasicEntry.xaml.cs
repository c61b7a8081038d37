/*
 * Builds the ad hoc basic entry screen for an appointment: resolves its view model through a
 * container factory, makes it the binding source and loads its data.
 */
using System;
using Autofac;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models;
using Xamarin.Forms;
using Obbezo.Xam.SM.ViewModels;
using Obbezo.Xam.SM.Models.Context;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdHocBasicEntry : Controls.SMContentPage
    {
		AdHocBasicEntryVM ViewModel;
		
		public AdHocBasicEntry (CaseAppointment app)
		{
			InitializeComponent();
			// The as cast passes null to the factory whenever app is not a WorkAppointment.
			BindingContext = ViewModel = AppContainer.Container.Resolve<AdHocBasicEntryVM.Factory>().Invoke(app as WorkAppointment);
			// Load failures go to the shared error handler, so the page is still constructed.
			try
			{
				ViewModel.LoadData();
			}
			catch (Exception ex)
			{
				SMAppContext.Instance.HandleError(ex);
			}

		}
	}
}
