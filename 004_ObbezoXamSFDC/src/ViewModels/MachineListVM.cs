using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Enumerations;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.Machines;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Views;
using static Obbezo.Xam.SFDC.Models.Enumerations.LoadAction.LoadAction;

namespace Obbezo.Xam.SFDC.ViewModels
{
    public class MachineListVM : XamNavigationViewModel, IScanHandler
    {
        private List<ObbezoMachine> _machineList;
        public List<ObbezoMachine> MachineList
        {
            get
            {
                return _machineList;
            }
            set
            {
                if (Equals(MachineList, value)) { return; }
                _machineList = value;
                OnPropertyChanged();
            }
        }

        public MachineListVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
        }
        
        /// <summary>
        /// Only resets the list to empty; IsLoading is set and cleared with no awaited work between
        /// them.
        /// </summary>
        public async Task CollectMachineList()
        {
            IsLoading = true;
            MachineList = new List<ObbezoMachine>();
            IsLoading = false;
        }

        /// <summary>
        /// Pushes the work order detail page without awaiting it, so navigation errors are not seen
        /// here.
        /// </summary>
        public async void WorkOrderSelected(WorkOrder workOrder)
        {
            App.PushDetailAsync(new WorkOrderDetail(workOrder));
        }

        /// <summary>
        /// Part of IScanHandler; any scan delivered to this view model throws.
        /// </summary>
        public Task HandleScan(Models.Infrastructure.Barcode barcode)
        {
            throw new NotImplementedException();
        }
    }
}
