 using FormsToolkit;
using Autofac;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.Operations;
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Models.WorksOrders;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Localisation;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveOperationsList : ViewPage<ActiveOperationsListVM>
    {
        public ActiveOperationsList()
        {
            try
            {
                InitializeComponent();
                // Subscribing in the constructor keeps the list refreshed whenever an operation
                // ends, even between appearances.
                SubscribeToMessages();
            }
            catch (Exception ex)
            {
                // The catch lets the page still be created if initialisation fails.
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        private async void LoadData()
        {
            try
            {
                await ViewModel.LoadData();
            }
            catch(Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// This is async void and nothing awaits it, so load failures must be caught here or they
        /// would go unhandled.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                await ViewModel.LoadData();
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
                // Assumes the sender is a Frame bound to an ActiveOperation. Any other sender or
                // binding throws an InvalidCastException, which goes to the error handler.
                var activeOperation = (ActiveOperation)((Frame)sender).BindingContext;
                await ViewModel.OperationSelected(activeOperation);
            }
            catch(Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        public void SubscribeToMessages()
        {
            try
            {
                // The reload runs later on each "OperationEnded" message, so exceptions thrown
                // inside it are not caught by the surrounding try.
                MessagingCenter.Subscribe<string>("", "OperationEnded", async (info) =>
                {
                    await ViewModel.LoadData();
                });
            }
            catch(Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }
    }
}
