/*
 * Shows a Xamarin.Forms list of work orders from the view model, with a search bar that filters
 * the list and tappable frames that pass the chosen order back. Typing stores the search bar in a
 * field and sets FilterContacts as the data source filter, which reads that field for every row.
 * Each handler sends exceptions to the container-resolved error handler instead of throwing.
 */
using System;
using Autofac;

using Plugin.Media.Abstractions;
using Plugin.Media;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Acr.UserDialogs;

using Obbezo.Xam.SFDC.Models;
using Syncfusion.DataSource;

namespace Obbezo.Xam.SFDC.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WorksOrderList : ViewPage<WorksOrderListVM>
	{

		/// <summary>
		/// Set by OnFilterTextChanged and null until the first keystroke, so FilterContacts keeps
		/// every row until then.
		/// </summary>
		SearchBar searchBar;

		public WorksOrderList()
		{
			InitializeComponent();

		}

		void FrameSelected(object sender, EventArgs e)
		{
			try
			{
				// The frame's BindingContext is the work order its template shows; a failed cast
				// goes to the error handler.
				var wo = (Models.Objects.WorkOrder)((Frame)sender).BindingContext;
				ViewModel.WorkOrderSelected(wo);
			}
			catch (Exception ex)
			{
				Obbezo.Xam.SFDC.Models.AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
			}

		}

		void OnFilterTextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				searchBar = sender as SearchBar;
				if (worksOrderListView.DataSource != null)
				{
					// The filter is set again on each change, and RefreshFilter runs it over all
					// items.
					worksOrderListView.DataSource.Filter = FilterContacts;
					worksOrderListView.DataSource.RefreshFilter();
				}
			}
			catch (Exception ex)
			{
				Obbezo.Xam.SFDC.Models.AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
			}

		}

		bool FilterContacts(object obj)
		{
			if (searchBar == null || searchBar.Text == null)
			{
				return true;
			}
			try
			{
				var wo = obj as Obbezo.Xam.SFDC.Models.Objects.WorkOrder;
				// Case-insensitive substring match on any of four fields; text "ab" matches a
				// WOName of "LAB-1". A null field or non-WorkOrder item throws, so the row is
				// hidden.
				if (wo.WOName.ToLower().Contains(searchBar.Text.ToLower()) ||
					wo.WONumber.ToLower().Contains(searchBar.Text.ToLower()) ||
					wo.Customer.ToLower().Contains(searchBar.Text.ToLower()) ||
					wo.FinishedItem.ToLower().Contains(searchBar.Text.ToLower()))
					return true;
				else
					return false;
			}
			catch (Exception ex)
			{
				Obbezo.Xam.SFDC.Models.AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
				return false;
			}
		}

		protected async override void OnAppearing()
		{
			try
			{
				// Awaited first, so base.OnAppearing runs only after loading succeeds; an
				// exception skips it.
				await ViewModel.CollectWorksOrders();
				filterText.Unfocus();
				base.OnAppearing();
			}
			catch (Exception ex)
			{
				Obbezo.Xam.SFDC.Models.AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
			}


		}
	}
}
