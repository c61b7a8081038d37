/*
 * Builds a two-tab parts page for one appointment, resolving allocated-stock and used-stock view
 * models from the Autofac container as the tabs' binding contexts, and loads both on first
 * appearance.
 */
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels.Case;
using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Views
{
	public partial class CasePartsPage : TabbedPage
	{
        private AllocatedStockVM AllocatedStockViewModel;
        private UsedStockVM UsedStockViewModel;
        private bool firstLoad = true;

        public CasePartsPage(CaseAppointment appointment)
		{
			InitializeComponent();

            AllocatedPage.BindingContext = AllocatedStockViewModel = AppContainer.Container.Resolve<AllocatedStockVM.Factory>()(appointment);

            UsedPage.BindingContext = UsedStockViewModel = AppContainer.Container.Resolve<UsedStockVM.Factory>()(appointment, null);
        }

        protected override async void OnAppearing()
        {
            // Loading runs only the first time the page appears, so returning to it keeps the view
            // models' current data.
            if (firstLoad)
            {
                await AllocatedStockViewModel.LoadData(true);
                await UsedStockViewModel.LoadData(true);
                this.firstLoad = false;
            }


            base.OnAppearing();
        }
    }
}
