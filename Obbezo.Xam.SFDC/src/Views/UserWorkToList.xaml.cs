/*
 * Shows the current user's operations, sends a tapped operation to the view model and filters the
 * list by search text. OnFilterTextChanged keeps the SearchBar in a field, sets FilterContacts as
 * the list's filter and refreshes it. FilterContacts then reads that bar's text for each item.
 * Exceptions in each handler go to an IErrorHandler resolved from the container.
 */
using System;
using System.Linq;

using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Models;
using Autofac;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Controls;

namespace Obbezo.Xam.SFDC.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserWorkToList : ViewPage<UserWorkToListVM>
    {
        /// <summary>
        /// Stays null until the first text change; until then FilterContacts accepts every item.
        /// </summary>
        SearchBar searchBar;
        public UserWorkToList()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            try
            {
                // base.OnAppearing runs only after loading succeeds; if loading throws, it is
                // skipped and the error is logged.
                await ViewModel.CollectUserOperations();
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                var _exceptionLog = AppContainer.Container.Resolve<IErrorHandler>();
                _exceptionLog.HandleError(ex);
            }
        }

        private void FrameSelected(object sender, EventArgs e)
        {
            try
            {
                // Get selected operation from the Frame in the DataTemplate bindingContext
                var bindingContext = (Operation)((Frame)sender).BindingContext;
                // A sender that is not a Frame bound to an Operation makes the casts above throw,
                // which the catch below handles.
                ViewModel.OperationSelected(bindingContext);
            }
            catch (Exception ex)
            {
                var _exceptionLog = AppContainer.Container.Resolve<IErrorHandler>();
                _exceptionLog.HandleError(ex);
            }
        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                searchBar = sender as SearchBar;

                if (userWorkToList.DataSource != null)
                {
                    userWorkToList.DataSource.Filter = FilterContacts;
                    // RefreshFilter reruns FilterContacts over the items, so the list follows the
                    // text just typed.
                    this.userWorkToList.DataSource.RefreshFilter();
                }
            }
            catch (Exception ex)
            {
                var _exceptionLog = AppContainer.Container.Resolve<IErrorHandler>();
                _exceptionLog.HandleError(ex);
            }
        }

        private bool FilterContacts(object obj)
        {
            try
            {
                if (searchBar == null || searchBar.Text == null)
                {
                    return true;
                }

                Operation filterable = obj as Operation;

                // A case-insensitive substring match on name, number or ID; for example, text "ab"
                // matches WONumber "XAB1".
                if (filterable.WOName.ToLower().Contains(searchBar.Text.ToLower())
                    || filterable.WONumber.ToLower().Contains(searchBar.Text.ToLower())
                    || filterable.ID.ToLower().Contains(searchBar.Text.ToLower()))
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                var _exceptionLog = AppContainer.Container.Resolve<IErrorHandler>();
                _exceptionLog.HandleError(ex);
                // An item whose check throws, such as one with a null field, is hidden rather than
                // shown.
                return false;
            }
        }
    }


}
