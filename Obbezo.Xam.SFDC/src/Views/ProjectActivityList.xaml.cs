/*
 * Shows a list of job-costing operations supplied by the caller, which are handed to the view
 * model on construction. Barcode scans and list selections are forwarded to that view model, which
 * decides what they mean.
 */
using System;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Autofac;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Xam.SFDC.ViewModels;
using Obbezo.Xam.SFDC.Controls;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectActivityList : ViewPage<ProjectActivityListVM>, IScanHandler
    {
        public ProjectActivityList(System.Collections.ObjectModel.ObservableCollection<JobCostingOperation> operations)
        {
            InitializeComponent();
            ViewModel.OperationsList = operations;
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                return;
            }
            catch (Exception ex)
            {
                // Exceptions from base setup are routed to the container's error handler rather
                // than escaping this async void method, where nothing could catch them.
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        public async Task HandleScan(Barcode barcode)
        {
            // The view model call is not awaited, so this task completes as soon as the call
            // returns.
            ViewModel.HandleScan(barcode);
        }

        private void activityList_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // The item is read from the list's CurrentItem; the "as" cast yields null when nothing
            // is current or it isn't an operation, which the check below skips.
            var item = ((Syncfusion.ListView.XForms.SfListView)sender).CurrentItem as JobCostingOperation;

            if (item != null)
            {                
                ViewModel.SelectItem(item);
            }
        }

    }
}
