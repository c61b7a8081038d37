using Autofac;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class SupplementaryOperations : Obbezo.Xam.SFDC.Controls.ViewPage<ViewModels.Operations.SupplementaryOperationsVM>
    {
        public SupplementaryOperations(Action<List<Models.Operation>, bool> startActivityAction,
                                       WorkOrder workOrder,
                                       Models.Operation parentOperation,
                                       bool isRework)
        {
            try
            {
                InitializeComponent();
                // The view model is filled before LoadData runs so that loading can read the work
                // order, parent operation and rework flag.
                ViewModel.StartActivityAction = startActivityAction;
                ViewModel.WorkOrder = workOrder;
                ViewModel.ParentOperation = parentOperation;
                ViewModel.IsRework = isRework;

                LoadData();
            }
            catch (Exception ex)
            {

                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Async void cannot be awaited, so the constructor returns before loading finishes, and
        /// any exception after the first await would escape the constructor's try. That is why this
        /// method catches its own errors.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                await ViewModel.LoadData();
            }
            catch (Exception ex)
            {

                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }
    }
}
