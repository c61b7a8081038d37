/*
 * Lists the stock parts used on a work appointment's case, optionally narrowed to one piece of
 * case equipment, and lets the user add or reverse ad-hoc part usage. Adding runs through a chain
 * of pages: a stock list page hands the chosen warehouse item to GetStockToUse, which pushes a
 * quantity page. That page's callback either goes straight to UseStockCallback or, when equipment
 * may be assigned and none is fixed, first goes through GetEquipmentCallback and an equipment
 * picker. The two page fields let later steps remove earlier pages from the navigation stack, and
 * every add, reversal or "AllocatedPartUsed" message reloads the list.
 */
using System;
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Obbezo.Xam.SM.Models.Context;
using Xamarin.Forms;
namespace Obbezo.Xam.SM.ViewModels.Case
{
    public class UsedStockVM : ListVM<CaseUsedStock>
    {
        private WorkAppointment Appointment;
        private CaseEquipment CaseEquipment;
        /// <summary>
        /// Lets a resolver build this view model with the appointment and optional equipment given
        /// at call time, while the other constructor arguments are injected.
        /// </summary>
        public delegate UsedStockVM Factory(CaseAppointment app, CaseEquipment caseEq = null);
        private IStockCoordinator _StockCoordinator;
        private IStockCoordinator StockCoordinator
        {
            get { return _StockCoordinator; }
            set
            {
                if (Equals(_StockCoordinator, value))
                {
                    return;
                }

                _StockCoordinator = value;
                OnPropertyChanged();
            }
        }

        public UsedStockVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, IStockCoordinator isc, CaseAppointment app, CaseEquipment caseEq = null) : base(uow, repo, errorHandler)
        {
            Appointment = app as WorkAppointment;
            CaseEquipment = caseEq;
            StockCoordinator = isc;
            // The cast yields null for any appointment that is not a WorkAppointment, so every
            // other appointment type is rejected here.
            if(Appointment == null){
				throw new Exception("Cannot load parts without a Work Appointment.");
			}
            // Usage recorded elsewhere is announced by this message, and the list reloads so it
            // shows that usage.
            AddSubscription("AllocatedPartUsed", async _ =>
            {
                await LoadData(true);
            });
        }

        public override string LoadingMessage => "Loading Used Stock";

        /// <summary>
        /// Selecting a row does nothing; rows are only acted on through the delete command.
        /// </summary>
        public override ICommand ItemSelectedCommand => new Command<CaseUsedStock>((item) =>
        {
        });

        public ICommand DeleteUsedPartCommand => new Command<CaseUsedStock>(async (item) =>
        {
            // Only usage that still has a pending UseStock sync item can be reversed; once the
            // sync item is gone, the usage is treated as already synced.
            var syncItem = LocalRepo.SingleOrDefault<SyncItem>(c => c.Type == SyncItem.SyncType.UseStock && c.ForeignID == item.CaseUsedStockID, false);
            if (syncItem == null)
            {
                RequestAlert("Failed", "Part Usage can only be reversed before syncing, and only for ad-hoc usage.", "OK", DevicesFeatures.SMSoundPlayer.Sounds.Error);
            }
            else
            {
                // Reloading afterwards drops the reversed row from the list.
                StockCoordinator.RemoveUnSyncedPartUsage(syncItem, item);
                await LoadData(true);
            }
        });

        public ICommand AddUsedStockCommand => new Command(async () =>
        {

            try
            {
                // The page is kept in a field so the quantity and equipment callbacks can remove
                // it from the stack later.
                _StockListPage = new StockListPage(GetStockToUse, true, true);
                await PushAsync(_StockListPage);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        });

        #region ADD_USED_STOCK
        public async void GetStockToUse(WarehouseItem whItem)
        {
            try
            {
                StockQuantityHandler callback;
                // The equipment picker step is only added when no equipment is fixed and the
                // setting allows it; otherwise usage is recorded against CaseEquipment, which may
                // be null.
                if (CaseEquipment == null &&
                    SMAppContext.Instance.GetSettingValue<bool>(AppSettings.AllowAssignmentOfPartsToEquipment))
                {
                    callback = GetEquipmentCallback;
                }
                else
                {
                    callback = async (quantitySelection, list) =>
                    {
                        // Remove stock list page from stack
                        RemovePage(_StockListPage);
                        await UseStockCallback(quantitySelection, list, CaseEquipment);
                    };
                }
                _StockQuantitySelectionPage =
                    new StockQuantitySelectionPage(
                        new StockQuantitySelection()
                        {
                            StockItem = whItem.WarehouseItemLevel.StockItem,
                            StockItemID = whItem.WarehouseItemLevel.StockItemID,
                            MaxQuantity = whItem.WarehouseItemLevel.FreeStockQuantity,
                            WarehouseID = whItem.WarehouseID,
                            SelectionReason = $"Use on Case {Appointment.CaseNumber}",
                            WarehouseItemLevel = whItem.WarehouseItemLevel
                        }, true,
                        StockQuantitySelectionVM.SelectionTypes.Normal, Appointment,
                        callback);
                await PushAsync(_StockQuantitySelectionPage);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        private StockQuantitySelectionPage _StockQuantitySelectionPage;
        private StockListPage _StockListPage;
        public async Task GetEquipmentCallback(StockQuantitySelection usedStock, System.Collections.Generic.List<TraceableItem> list)
        {
            try 
        	{
                // The stock list page is removed first, so that after the picker the stack leads
                // straight back to this list.
                RemovePage(_StockListPage);
                // If the appointment has no equipment, the picker is skipped and usage is recorded
                // with no equipment.
                if (EquipmentCoordinator.GetAppointmentEquipments(Appointment).Count() > 0)
                {
                    await PushAsync(new CaseEquipmentPage(Appointment, async (appEquip) =>
	                    {
	                        // Remove stock quantity page from stack and use known reference.
	                        RemovePage(_StockQuantitySelectionPage);
	                        await UseStockCallback(usedStock, list, appEquip?.Equipment).ContinueWith(async c => { });
	                    }));
                }
                else
                {
                    await UseStockCallback(usedStock, list, null).ContinueWith(async c => { });
                }
	        }
	        catch (Exception ex)
	        {
                ErrorHandler.HandleError(ex);
	        }
    	}

        private async Task UseStockCallback(StockQuantitySelection usedStock, System.Collections.Generic.List<TraceableItem> list, CaseEquipment caseEquip)
        {
            // This pops whatever page is on top. On the direct path that is the quantity page. On
            // the picker path the quantity page was already removed, so the picker is popped
            // instead. Either way the user lands back on this list.
            await PopAsync();
            await LoadAction(async () =>
            {
                // LoadAction wraps the ad-hoc usage call with the "Using Stock" loading message.
                await UoW.UseStockAdHoc(Appointment, usedStock.StockItem, usedStock.WarehouseID, usedStock.SelectedQuantity, list, caseEquip);
            }, "Using Stock");
            // The toast shows the quantity and stock code, for example "Used 2 x" followed by the
            // item's code, and stays for the given duration of 3.
            MessagingService.Current.SendMessage("DisplayToast", new ToastRequest(ToastRequest.ToastType.Success, "Part Usage Success", $"Used {usedStock.SelectedQuantity} x {usedStock.StockItem.Code}", 3));
            await LoadData(true);
        }

        #endregion

        protected override async Task<System.Collections.Generic.IEnumerable<CaseUsedStock>> LoadDataInternal()
        {
            // With no fixed equipment, every used part on the case is shown. Otherwise the rows
            // are narrowed to that equipment's EquipmentCaseID.
            if (CaseEquipment == null)
            {
                return LocalRepo.QueryList<CaseUsedStock>(c =>
                    c.SiSMCaseID == Appointment.SiSMCaseID, true);
            }
            return LocalRepo.QueryList<CaseUsedStock>(c =>
                c.SiSMCaseID == Appointment.SiSMCaseID && c.EquipmentCaseID == CaseEquipment.EquipmentCaseID, true);
        }
    }
}
