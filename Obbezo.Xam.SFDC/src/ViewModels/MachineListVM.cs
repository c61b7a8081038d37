/*
 * Loads all machines through the data service into a bindable list, and handles barcode scans by
 * reloading that list and narrowing it to machines whose reference or group reference matches the
 * scanned value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
                // List Equals compares references, so each assignment of a new list raises the
                // change notification even with identical contents.
                if (Equals(MachineList, value)) { return; }
                _machineList = value;
                OnPropertyChanged();
            }
        }

        public MachineListVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
        }
        
        /// <summary>
        /// Collects every machine (no operation: 0); a failed load leaves the list empty.
        /// </summary>
        public async Task CollectMachineList()
        {
            IsLoading = true;
            MachineList = new List<ObbezoMachine>();
            try
            {
                MachineList = await DataService.GetMachines(0);
            }
            catch (Exception)
            {
                RequestAlert("Machines Error", "Unable to collect machines. Check connection and try again.", "OK", null);
            }
            IsLoading = false;
        }

        public async void WorkOrderSelected(WorkOrder workOrder)
        {
            // Opens the detail page for the chosen work order through the app's navigation.
            App.PushDetailAsync(new WorkOrderDetail(workOrder));
        }

        /// <summary>
        /// A scanned machine or machine group reference narrows the collected machines to it.
        /// </summary>
        public async Task HandleScan(Models.Infrastructure.Barcode barcode)
        {
            // Reloading first means a scan always searches the full list, not one narrowed by an
            // earlier scan.
            await CollectMachineList();
            // Matching ignores case, so a barcode reading "m-01" finds a machine with Reference
            // "M-01"; a group reference match keeps every machine in that group.
            var scanned = MachineList.Where(m => string.Equals(m.Reference, barcode.Value, StringComparison.OrdinalIgnoreCase)
                || string.Equals(m.MachineGroupReference, barcode.Value, StringComparison.OrdinalIgnoreCase)).ToList();
            if (scanned.Count == 0)
            {
                // With no match, the freshly reloaded full list stays shown and the user is
                // alerted.
                RequestAlert("Scan Warning", "Unable to find a machine with reference: " + barcode.Value, "OK", null);
                return;
            }
            MachineList = scanned;
        }
    }
}
