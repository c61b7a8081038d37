/*
 * Lets the user choose extra machine and labour operations of a works order, apart from a parent
 * operation, and start them together. WorkOrder and ParentOperation must be set before LoadData,
 * which fetches both lists and filters out the parent and any completed entries. ConfirmCommand
 * either pushes an inspection-questions page, handing it ConfirmActivityAction, or calls
 * ConfirmActivityAction directly. That method gathers the selected items from both lists, passes
 * them with IsRework to StartActivityAction and pops the page, so both lists must be loaded before
 * confirming.
 */
using System.Windows.Input;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Linq;
using System;
using Autofac;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.WorksOrders;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Views;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Xamarin.Essentials;
using Obbezo.Xam.SFDC.Views.WorksOrder;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Rg.Plugins.Popup.Services;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels.Operations
{
    public class SupplementaryOperationsVM : XamNavigationViewModel
    {
        #region Constructors
        public SupplementaryOperationsVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {

        }
        #endregion

        /// <summary>
        /// Set by the caller. It receives the selected operations, machines before labour, plus the
        /// rework flag. If it is left null, the selections are dropped but the page still pops.
        /// </summary>
        public Action<List<Operation>,bool> StartActivityAction;

        #region  Properties

        public WorkOrder WorkOrder
        {
            get => workOrder;
            set
            {
                if (object.Equals(workOrder, value))
                    return;
                workOrder = value;
                OnPropertyChanged(nameof(WorkOrder));
            }
        }
        public Operation ParentOperation
        {
            get => parentOperation;
            set
            {
                if (object.Equals(parentOperation, value))
                    return;
                parentOperation = value;
                OnPropertyChanged(nameof(ParentOperation));
            }
        }
        public bool IsRework
        {
            get => isRework;
            set
            {
                if (isRework == value)
                    return;
                isRework = value;
                // ConfirmTextColor is derived from IsRework, so it must be re-notified whenever
                // IsRework changes.
                OnPropertyChanged(nameof(ConfirmTextColor));
                OnPropertyChanged(nameof(IsRework));
            }
        }
        public List<Operation> MachineList
        {
            get => machineList;
            set
            {
                if (Equals(MachineList, value))
                    return;
                machineList = value;
                // IsMachineListEmpty reads this list, so its binding is refreshed here too.
                OnPropertyChanged(nameof(IsMachineListEmpty));
                OnPropertyChanged(nameof(MachineList));
            }
        }
        public List<Operation> LabourList
        {
            get => labourList;
            set
            {
                if (Equals(LabourList, value))
                    return;
                labourList = value;
                // Keeps the labour empty-state binding in step with the list.
                OnPropertyChanged(nameof(IsLabourListEmpty));
                OnPropertyChanged(nameof(LabourList));
            }
        }

        public bool IsLabourListEmpty
        {
            get
            {
                // A null list is treated as not empty, so the empty message stays hidden until a
                // load has returned an actual empty list.
                if ((LabourList != null) && (LabourList.Count == 0))
                    return true;
                else
                    return false;
            }
        }

        public bool IsMachineListEmpty
        {
            get
            {
                // Same rule as the labour list: null means not yet loaded, not empty.
                if ((MachineList != null) && (MachineList.Count == 0))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Reads the app resources, so the "ObbezoOrange" and "ObbezoGreen" keys must be
        /// defined there.
        /// </summary>
        public Object ConfirmTextColor
        {
            // Example: setting IsRework to true switches this to the orange resource, and the
            // notification in IsRework's setter updates the bound text.
            get
            {
                if (IsRework)
                    return Xamarin.Forms.Application.Current.Resources["ObbezoOrange"];
                else
                    return Xamarin.Forms.Application.Current.Resources["ObbezoGreen"];
            }
        }
        #region Backing fields
        private WorkOrder workOrder;
        private Operation parentOperation;
        private bool isRework = false;
        private List<Operation> machineList;
        private List<Operation> labourList;
        #endregion

        #endregion

        #region Methods
        public async Task LoadData()
        {
            try
            {
                await LoadAction(async () =>
                {
                    // Machine operations are requested with 0 as the last argument. Labour
                    // operations are requested with the logged-in user's UserID.
                    MachineList = await DataService.GetWorksOrderOperations(WorkOrder.SiWorksOrderID, "Machine", 0);
                    LabourList = await DataService.GetWorksOrderOperations(WorkOrder.SiWorksOrderID, "Labour", AppContext.Instance.CurrentUserLogin.UserID);
                    
                    // remove the parent operation from this list
                    if (ParentOperation.SiOperationID != 0)
                    {
                        // Completed entries are dropped as well, and a null Completed counts as
                        // not completed. When the parent's ID is 0, nothing is filtered, so
                        // completed operations stay in both lists.
                        MachineList = MachineList.Where(w => w.SiOperationID != ParentOperation.SiOperationID && w.Completed.GetValueOrDefault() == false).ToList();
                        LabourList = LabourList.Where(w => w.SiOperationID != ParentOperation.SiOperationID && w.Completed.GetValueOrDefault() == false).ToList();
                    }
                }, "Collecting Machine Operations...");
                

            }
            catch(Exception ex)
            {
                // Errors are passed to the handler resolved from the container rather than the one
                // given to the constructor, and the page stays open.
                var errHandler = AppContainer.Container.Resolve<IErrorHandler>();
                errHandler.HandleError(ex);
            }
        }
        /// <summary>
        /// A new Command is built on every read. The lambda discards the returned Task, so failures
        /// are handled only by OnConfirmCommand's own catch.
        /// </summary>
        public ICommand ConfirmCommand => new Command(() => OnConfirmCommand());
        
        private async Task OnConfirmCommand()
        {
            try
            {
                // The preference defaults to false. When it is on, ConfirmActivityAction is handed
                // to the questions page instead of being called here.
                if (Preferences.Get("EnableInspectionQuestions", false))
                {
                    var pg = new InspectionQuestions(ConfirmActivityAction, WorkOrder, ParentOperation);
                    await this.PushAsync(pg);
                }
                else
                    ConfirmActivityAction();
            }
            catch(Exception ex)
            {
                var errHandler = AppContainer.Container.Resolve<IErrorHandler>();
                errHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Start each selected supplementary operation and return to the previous page
        /// </summary>
        /// <returns>void</returns>
        public async void ConfirmActivityAction()
        {
            try
            {
                await LoadAction(async () =>
                {
                    var lst = new List<Operation>();
                    // Selections are collected in list order, machine operations first. A null
                    // list here throws inside LoadAction.
                    foreach (var machine in MachineList)
                    {
                        if (machine.IsSelected)
                            lst.Add(machine);
                    }
                    foreach (var labour in LabourList)
                    {
                        if (labour.IsSelected)
                            lst.Add(labour);
                    }
                    if (this.StartActivityAction != null)
                        this.StartActivityAction.Invoke(lst,this.IsRework);

                    // Pops only after the callback has returned, so the caller sees the selections
                    // before navigation goes back.
                    await this.PopAsync();
                }, "Starting Operations");
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
