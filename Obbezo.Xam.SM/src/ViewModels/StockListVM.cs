/*
 * Shows the stock levels of one warehouse as a searchable list that can be filtered by text and by
 * free quantity. The constructor points the view at the user's own warehouse and listens for
 * transfer and part-usage messages. Those messages, and a warehouse change, only set a flag;
 * OnAppearing reloads while the flag is set and clears it once the load succeeds. Each load
 * rereads two app settings and then picks a source: the user's own warehouse comes from the local
 * repository, and any other warehouse comes from the unit of work. Selecting a row wraps it with
 * the current warehouse ID and hands it to ItemSelectedAction.
 */
using FormsToolkit;
using Obbezo.Xam.SM.DeviceFeatures;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using Obbezo.Xam.SM.Views.Stock;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Net.Http;
using Microsoft.AppCenter.Crashes;
using Obbezo.Xam.SM.Models.Context;

namespace Obbezo.Xam.SM.ViewModels
{
    public class StockListVM : ListWithSearchVM<WarehouseItemLevel>
    {
        #region Settings
        /// <summary>
        /// True only when the app setting allows swapping and no caller has set
        /// DenyWarehouseChanges; both setters raise this name so bindings recompute it.
        /// </summary>
        public bool AllowWarehouseChange => AllowWarehouseChangeSetting && !DenyWarehouseChanges;

        private bool allowWarehouseChangeSetting;
        /// <summary>
        /// Refreshed from app settings at the start of every load, so a changed setting takes
        /// effect on the next reload and not at once.
        /// </summary>
        private bool AllowWarehouseChangeSetting
        {
            get { return allowWarehouseChangeSetting; }
            set
            {
                if (allowWarehouseChangeSetting == value)
                    return;

                allowWarehouseChangeSetting = value;
                OnPropertyChanged(nameof(AllowWarehouseChange));
                OnPropertyChanged(nameof(AllowWarehouseChangeSetting));
            }
        }

        private bool showZeroQuantityWarehouseItems;
        /// <summary>
        /// Chooses GetAllWarehouseItems over GetWarehouseItems when another warehouse is loaded; it
        /// is separate from HideZeroQuantity, which filters rows already loaded.
        /// </summary>
        private bool ShowZeroQuantityWarehouseItems
        {
            get { return showZeroQuantityWarehouseItems; }
            set
            {
                if (showZeroQuantityWarehouseItems == value)
                    return;

                showZeroQuantityWarehouseItems = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Presets
        private bool denyWarehouseChanges;
        public bool DenyWarehouseChanges
        {
            get { return denyWarehouseChanges; }
            set
            {
                if (denyWarehouseChanges == value)
                    return;

                denyWarehouseChanges = value;
                OnPropertyChanged(nameof(AllowWarehouseChange));
                OnPropertyChanged(nameof(DenyWarehouseChanges));
            }
        }
        #endregion

        #region Properties

        private Warehouse warehouse;
        public Warehouse Warehouse
        {
            get { return warehouse; }
            set
            {
                if (object.Equals(warehouse, value))
                    return;

                warehouse = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts true so the first OnAppearing loads. It is set again by both messages and by a
        /// warehouse change, and cleared only after a load succeeds.
        /// </summary>
        private bool RequiresUpdate = true;


        /// <summary>
        /// Defaults to true, so rows with no free stock stay hidden until the user turns this off.
        /// </summary>
        private bool hideZeroQuantity = true;
        public bool HideZeroQuantity
        {
            get { return hideZeroQuantity; }
            set
            {
                if (hideZeroQuantity == value)
                    return;

                hideZeroQuantity = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructor

        public StockListVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler) : base(uow, repo, errorHandler)
        {
            // Hooked so that toggling HideZeroQuantity re-runs FilterList on the rows already
            // loaded, without a reload.
            PropertyChanged += AppointmentsViewModel_PropertyChanged;
            // Placeholder warehouse that carries the user's own WarehouseID, so the first load's
            // ID comparison matches and the data comes from the local repository.
            Warehouse = new Warehouse()
            {
                Name = "Default",
                WarehouseID = SMAppContext.Instance.CurrentUserLogin.WarehouseID
            };

            // The messages only mark the list stale; the reload waits until the view next appears.
            AddSubscription("StockTransferReceived", (nothing) =>
            {
                RequiresUpdate = true;
            });

            AddSubscription("PartUsed", (nothing) =>
            {
                RequiresUpdate = true;
            });
            // Built once here, but the warehouse ID is read at selection time, so it follows any
            // later warehouse change. If ItemSelectedAction is unset, selecting does nothing.
            itemSelectedCommand = new Command<WarehouseItemLevel>((WarehouseItemLevel item) =>
            {
                ItemSelectedAction?.Invoke(new WarehouseItem
                {
                    WarehouseItemLevel = item,
                    WarehouseID = Warehouse.WarehouseID
                });
            });
        }

        private void AppointmentsViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HideZeroQuantity")
            {
                FilterList();
            }
        }

        #endregion

        public async Task OnAppearing()
        {
            try
            {
                // If LoadData throws, the flag stays true and the next appearance tries again; the
                // error goes to the error handler and does not leave the method.
                if (RequiresUpdate)
                {
                    await LoadData(true);
                    RequiresUpdate = false;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        public ICommand ScanCommand
        {
            get
            {
                // A new command is built each time the property is read; the scanned barcode
                // becomes the search text.
                return new Models.Objects.Classes.NoOverlapCommand(new Command(async () =>
                {
                    FilterText = await CameraScan.BarcodeRequested(_Navigation);
                }));
            }
        }

        public ICommand ChangeWarehouseCommand
        {
            get
            {
                return new Models.Objects.Classes.NoOverlapCommand(async () =>
                {
                    await PushAsync(new WarehouseListPage(HandleWarehouseChange));
                });
            }
        }

        #region Methods
        /// <summary>
        /// Only switches the warehouse and marks the data stale; the stock for the new warehouse
        /// loads on the next OnAppearing call.
        /// </summary>
        private void HandleWarehouseChange(Warehouse wh)
        {
            Warehouse = wh;
            RequiresUpdate = true;
        }

        #endregion

        #region BaseClass Overrides
        public override string LoadingMessage
        {
            get { return "Loading Stock List"; }
        }

        public Xamarin.Forms.Command<WarehouseItemLevel> itemSelectedCommand;
        public override ICommand ItemSelectedCommand
        {
            get
            {
                return itemSelectedCommand;
            }
        }


        private Action<WarehouseItem> itemSelectedAction;
        public Action<WarehouseItem> ItemSelectedAction
        {
            get { return itemSelectedAction; }
            internal set
            {
                if (object.Equals(itemSelectedAction, value))
                    return;

                itemSelectedAction = value;
                OnPropertyChanged();
            }
        }

        protected override async Task<IEnumerable<WarehouseItemLevel>> LoadDataInternal()
        {
            AllowWarehouseChangeSetting = SMAppContext.Instance.GetSettingValue<bool>(Models.Context.AppSettings.AllowEngineersSwapWarehouse);
            ShowZeroQuantityWarehouseItems = SMAppContext.Instance.GetSettingValue<bool>(Models.Context.AppSettings.ShowZeroQuantityWarehouseItems);

            // Example: the user's own warehouse is 5, warehouse 7 is selected and swapping is
            // allowed, so the unit of work is queried for 7. If swapping is disallowed, or
            // warehouse 5 is selected, the local repository list is used whatever warehouse is
            // selected. Both paths sort by stock item code.
            if (AllowWarehouseChange && Warehouse.WarehouseID != SMAppContext.Instance.CurrentUserLogin.WarehouseID)
            {
                if (ShowZeroQuantityWarehouseItems)
                    return (await UoW.GetAllWarehouseItems(Warehouse.WarehouseID)).OrderBy(c => c.StockItem.Code);
                else
                    return (await UoW.GetWarehouseItems(Warehouse.WarehouseID)).OrderBy(c => c.StockItem.Code);
            }
            else
            {
                return LocalRepo.QueryList<WarehouseItemLevel>(null, true).OrderBy(c => c.StockItem.Code);
            }
        }

        protected override void FilterList()
        {
            // With no text and zero quantities shown there is nothing to filter, so the full list
            // is restored.
            if (string.IsNullOrEmpty(FilterText) && !HideZeroQuantity)
            {
                ListItems.ClearFilter();
                return;
            }
            // Starts from an always-true predicate and ANDs each active condition. For example,
            // text "abc" with HideZeroQuantity on keeps only rows that match the search and have
            // FreeStockQuantity above 0, so a matching row with 0 free is hidden.
            var predicate = PredicateBuilder.True<WarehouseItemLevel>();

            if (!string.IsNullOrEmpty(FilterText))
                predicate = predicate.And(c => c.SearchFunction(c, FilterText));
            if (HideZeroQuantity)
                predicate = predicate.And(c => c.FreeStockQuantity > 0);

            ListItems.Filter(predicate.Compile());
        }

        #endregion
    }
}
