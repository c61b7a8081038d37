/*
 * Shows stock transfers and has its view model load data, passing true, only on the page's first
 * appearance.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
	public partial class StockTransfersPage : Obbezo.Xam.SM.Controls.ViewPage<Obbezo.Xam.SM.ViewModels.StockTransfersVM>
	{
		bool firstLoad = true;

		public StockTransfersPage ()
		{
			InitializeComponent();
		}
		#region OVERRIDES

		protected async override void OnAppearing ()
		{
			base.OnAppearing ();
			if (firstLoad) {
				await ViewModel.LoadData (true);
				// Set after the await, so a reappearance while loading still loads again.
				firstLoad = false;
			}
		}
        #endregion       
    }
}
