using System;
using System.Linq;
using Autofac;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.Resources;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Views.WorksOrder;

namespace Obbezo.Xam.SFDC.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WorkOrderDetail : ViewPage<WorkOrderDetailVM>, IScanHandler
    {
        private SearchBar searchBar; 

        /// <summary>
        /// Construction errors are reported, not rethrown, so the page can still be created without
        /// a work order set.
        /// </summary>
        public WorkOrderDetail(WorkOrder workOrder )
        {
            try
            {
                InitializeComponent();
                ViewModel.WorkOrder = workOrder;
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }
       
        private async void FrameSelected(object sender, EventArgs e)
        {
            try
            {
                // Each operation frame's binding context is the Operation it shows.
                var operation = (Operation)((Frame)sender).BindingContext;
               await ViewModel.OperationSelected(operation);
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }
        
        private async void bookInBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Get bin
                await ViewModel.GetFinishedItemBins();
                //Show Popup
                popUpQuantity.Show(false);
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        private async void BookInQtyButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The popup is dismissed before booking, so it is already closed if BookIn throws.
                popUpQuantity.Dismiss();
                await ViewModel.BookIn();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }

        }

        /// <summary>
        /// This is async void, so its errors have to be handled here; nothing awaits it.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // Details are reloaded every time the page appears, for example after the
                // add-component modal closes, and base.OnAppearing only runs after the load
                // succeeds.
                await ViewModel.CollectWorksOrderDetails();
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// Scans are handed straight to the view model.
        /// </summary>
        public async Task HandleScan(Barcode barcode) => await ViewModel.HandleScan(barcode);

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The search bar is kept in a field because the filter predicate only receives the
                // item and reads the current text from it.
                searchBar = sender as SearchBar;

                if(materialsListView.DataSource != null)
                {
                    // The predicate is reassigned and then RefreshFilter re-runs it over every
                    // material; nothing is filtered while the list has no DataSource yet.
                    materialsListView.DataSource.Filter = FilterContacts;
                    materialsListView.DataSource.RefreshFilter();
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        private bool FilterContacts(object obj)
        {
            try
            {
                // With no search bar or null text every material is shown; empty text also matches
                // everything, because Contains with an empty string is true.
                if (searchBar != null && searchBar.Text != null)
                {
                    var test = obj as Material;

                    // Matching is case-insensitive on either the code or the name, so "ab" matches
                    // the code "AB12" or the name "Tab".
                    if (test.Code.ToLower()
                        .Contains(searchBar.Text.ToLower()) ||
                        test.Name.ToLower()
                        .Contains(searchBar.Text.ToLower()))
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                // Any exception while matching hides that item instead of stopping the refresh.
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
                return false;
            }
        }

        private void materialsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var material = (Material)e.ItemData;
                // The quantity entry defaults to the allocated quantity as text, and it is set
                // before MaterialSelected runs.
                ViewModel.NewMaterialQuantity = material.QuantityAllocated.ToString();
                ViewModel.SelectedMaterial = material;
                ViewModel.MaterialSelected();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        private void IssueMaterial_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.IssueWorksOrderLine();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }
        private async void AddMaterial_Clicked(object sender, EventArgs e)
        {
            try
            {
               await App.PushModalAsync(new IssueAddComponent((int)ViewModel.WorkOrder.SiWorksOrderID));
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }
        /// <summary>
        /// Event to pick a bin for an finished item
        /// </summary>
        /// <param name="sender">The event trigger i.e. the button</param>
        /// <param name="e">The event args </param>
        private async void Btn_GetFinishedItemBins(object sender, EventArgs e)
        {

        }
    }

}
