using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Views;

namespace Obbezo.Xam.SFDC.ViewModels
{
    /// <summary>
    /// View Model for <see cref="WorksOrderList"/>: the current works orders, opening one in
    /// <see cref="WorkOrderDetail"/>.
    /// </summary>
    public class WorksOrderListVM : XamNavigationViewModel
    {
        private List<WorkOrder> _workOrders;
        /// <summary>
        /// The current works orders; the page filters them by its search text.
        /// </summary>
        public List<WorkOrder> WorkOrders { get { return _workOrders; } set { if (object.Equals(WorkOrders, value)) { return; } _workOrders = value; OnPropertyChanged(); } }

        public WorksOrderListVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler) { }

        /// <summary>
        /// Collects the current works orders from the first one on (index 0).
        /// </summary>
        public async Task CollectWorksOrders()
        {
            IsBusy = true;
            try
            {
                await LoadAction(async () =>
                {
                    WorkOrders = await DataService.GetCurrentWorkOrders(0);
                }, "Collecting works orders...");
            }
            catch (Exception)
            {
                RequestAlert("Works Order Error", "Unable to collect works orders list. Check connection and try again.", "OK", null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Event handler when user taps a works order in the list
        /// </summary>
        /// <param name="workOrder"><see cref="WorkOrder"/> item selected</param>
        public void WorkOrderSelected(WorkOrder workOrder)
        {
            App.PushDetailAsync(new WorkOrderDetail(workOrder));
        }
    }
}
