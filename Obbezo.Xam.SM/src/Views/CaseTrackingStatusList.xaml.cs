/*
 * Builds its view model through an Autofac factory from the caller's callback, binds to it, and
 * reloads data with LoadData(true) each time the page appears.
 */
using System;
using Autofac;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CaseTrackingStatusList : Controls.SMContentPage
	{
        CaseTrackingStatusListVM ViewModel;

        public CaseTrackingStatusList(Action<Models.Objects.Case.CaseTrackingStatus> onComplete)
		{
            InitializeComponent();

            // The view model is also kept in a field so OnAppearing can call it without casting
            // BindingContext.
            BindingContext = ViewModel = Models.AppContainer.Container.Resolve<CaseTrackingStatusListVM.Factory>()(onComplete);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await ViewModel.LoadData(true);
        }
    }
}
