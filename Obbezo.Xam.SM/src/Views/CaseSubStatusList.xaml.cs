/*
 * A Xamarin.Forms page that gets its view model from an Autofac-resolved factory given a
 * completion callback, uses it as the binding context, and asks it to load data each time the page
 * appears.
 */
using System;
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaseSubStatusList
    {
        private CaseSubStatusListVM ViewModel;

        public CaseSubStatusList(Action<CaseSubStatus> onComplete)
        {
            InitializeComponent();

            // The same instance is kept in ViewModel so OnAppearing can reach it; onComplete goes
            // to the view model, which can call it with a CaseSubStatus.
            this.BindingContext = ViewModel = AppContainer.Container.Resolve<CaseSubStatusListVM.Factory>()(onComplete);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, not only the first, so LoadData(true) is called again
            // each time.
            await ViewModel.LoadData(true);
        }
    }
}
