/*
 * Compiled XAML page backed by AppointmentsViewModel that asks the view model to load its data
 * each time the page appears.
 */
using System;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.DataTemplates;
using Obbezo.Xam.SM.Models.Tools;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage : ViewPage<AppointmentsViewModel>
	{
		public AppointmentsPage()
		{
			InitializeComponent();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			// Each appearance starts another load, and the caller of this async void method does
			// not wait for it to finish.
			await ViewModel.LoadData(true);
		}
	}
}
