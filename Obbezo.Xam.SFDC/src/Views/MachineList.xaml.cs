/*
 * Shows a list of machines, filters it live as the user types in a search bar, and passes barcode
 * scans to the view model. When the page appears, it waits for the view model to load the machine
 * list before calling the base handler. Each keystroke stores the sending search bar and installs
 * a filter predicate that reads that bar's text for every item. Each handler reports exceptions to
 * the container's error handler instead of letting them propagate.
 */
using Autofac;
using Autofac.Core;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.Machines;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.SfBusyIndicator.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MachineList : ViewPage<MachineListVM>, Classses.IScanHandler
    {
        /// <summary>
        /// Set by the text-changed handler and read by the filter predicate; while it is null,
        /// every item passes.
        /// </summary>
        SearchBar searchBar;
        public MachineList()
        { 
            InitializeComponent(); 
        }
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                searchBar = sender as SearchBar;

                if (machineList.DataSource != null)
                {
                    // The predicate is reassigned on each keystroke, and RefreshFilter reapplies
                    // it to all items.
                    machineList.DataSource.Filter = FilterContacts;
                    machineList.DataSource.RefreshFilter();
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }

        }
        bool FilterContacts(object obj)
        {
            try
            {
                // Null text means no filter, so all machines are shown.
                if (searchBar == null || searchBar.Text == null)
                {
                    return true;
                }
                var machine = obj as ObbezoMachine;

                // Matches a case-insensitive substring in any of four fields, so "PR" matches
                // reference "press-01". A null field throws, and the error path reports it and
                // hides the item.
                if (machine.Reference.ToLower().Contains(searchBar.Text.ToLower())
                    || machine.Description.ToLower().Contains(searchBar.Text.ToLower())
                    || machine.MachineGroupReference.ToLower().Contains(searchBar.Text.ToLower())
                    || machine.MachineGroupDescription.ToLower().Contains(searchBar.Text.ToLower()))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
                return false;
            }
           
        }

        public System.Threading.Tasks.Task HandleScan(Models.Infrastructure.Barcode barcode) => ViewModel.HandleScan(barcode);

        protected override async void OnAppearing()
        {
            try
            {
                // The load finishes before base.OnAppearing runs. Because the method is async
                // void, exceptions must be caught here.
                await ViewModel.CollectMachineList();
                
                base.OnAppearing();
            }
            catch(Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }
    }
}
