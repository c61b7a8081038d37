/*
 * Backs the screen where a quantity of one stock item is chosen, and decides where that choice
 * goes next. The constructor stores the selection, the handler to call back and the options; it
 * reads Selection.WarehouseItemLevel, so the selection passed in must not be null. The submit
 * command is enabled only for a positive quantity within the allowed maximum. On submit, a
 * traceable item that requires serials goes on to the serial selection page, which receives the
 * same handler. Any other item is passed straight to the handler with null as the second argument.
 */
using System;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Obbezo.Xam.SM.Models.Objects.Classes;
using System.Windows.Input;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Views.Stock;
using Obbezo.Xam.SM.DeviceFeatures;
using Syncfusion.Licensing;
using Acr.UserDialogs;
using Autofac;

namespace Obbezo.Xam.SM.ViewModels
{
    public class StockQuantitySelectionVM : NavigationVM
    {
        /// <summary>
        /// FoundStock is passed on to the serial selection page as a true flag, and Normal as
        /// false.
        /// </summary>
        public enum SelectionTypes { Normal, FoundStock }

        /// <summary>
        /// Takes the constructor's last five parameters, with the appointment again optional, in
        /// Autofac's delegate factory style, where the services come from the container.
        /// </summary>
        public delegate StockQuantitySelectionVM Factory(StockQuantitySelection stockQuantitySelection,
            bool requireSerials, SelectionTypes type,
            StockQuantityHandler returnFunction, CaseAppointment apt = null);

        #region Properties

        /// <summary>
        /// Called either here on submit or, when serials are needed, by the pushed serial selection
        /// page.
        /// </summary>
        private StockQuantityHandler ReturnAction;
        private bool RequireSerials;

        private bool allowWarehouseSelection;
        /// <summary>
        /// If this view should allow the user to select a warehouse
        /// </summary>
        public bool AllowWarehouseSelection
        {
            get { return allowWarehouseSelection; }
            set
            {
                if (allowWarehouseSelection == value)
                    return;

                allowWarehouseSelection = value;
                OnPropertyChanged();
            }
        }

        private bool isProcessing;
        public bool IsProcessing
        {
            get { return isProcessing; }
            set
            {
                if (isProcessing == value)
                    return;

                isProcessing = value;
                OnPropertyChanged();
            }
        }

        private StockQuantitySelection selection;
        public StockQuantitySelection Selection
        {
            get { return selection; }
            set
            {
                if (object.Equals(selection, value))
                    return;

                selection = value;
                // The command getter builds a new command whose last argument is the current
                // Selection, so raising this makes bindings fetch a command tied to the new
                // selection.
                OnPropertyChanged(nameof(SubmitCommand));
                OnPropertyChanged();
            }
        }

        private WarehouseItemLevel warehouseItemLevel;
        public WarehouseItemLevel WarehouseItemLevel
        {
            get { return warehouseItemLevel; }
            set
            {
                if (object.Equals(warehouseItemLevel, value))
                    return;

                warehouseItemLevel = value;
                OnPropertyChanged();
            }
        }

        private CaseAppointment appointment;
        private CaseAppointment Appointment
        {
            get { return appointment; }
            set
            {
                if (object.Equals(appointment, value))
                    return;

                appointment = value;
                OnPropertyChanged();
            }
        }

        private SelectionTypes selectionType;
        private SelectionTypes SelectionType
        {
            get { return selectionType; }
            set
            {
                if (selectionType == value)
                    return;

                selectionType = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Constructor
        public StockQuantitySelectionVM(
            IUnitOfWork oService, ILocalRepository repo, IErrorHandler errorHandler,
            StockQuantitySelection stockQuantitySelection, bool requireSerials, 
            SelectionTypes type, StockQuantityHandler returnFunction, CaseAppointment apt = null
            ) : base(oService, repo, errorHandler)
        {
            Selection = stockQuantitySelection;
            ReturnAction = returnFunction;
            RequireSerials = requireSerials;
            Appointment = apt;
            SelectionType = type;
            WarehouseItemLevel = Selection.WarehouseItemLevel;
        }
        #endregion

        #region Commands
        public ICommand SubmitCommand
        {
            get
            {
                return new NoOverlapCommand(
                    new RelayCommand(async (nothing) =>
                    {
                        try
                        {
                            if (Selection.StockItem == null)
                            {
                                //Eek, this shouldn't happen!  But this can find why it's null through the crash reports
                                throw new Exception($"Stock Item is null - {Selection.StockItemID}");
                            }
                            // Set only after the null check; the finally block clears it on every
                            // path, including exceptions.
                            IsProcessing = true;

                            // Example: a traceable item with RequireSerials true opens the serial
                            // page. The same item with RequireSerials false, or any Not_Traceable
                            // item, goes to the handler directly.
                            if (Selection.StockItem.TraceableType != StockItem.ObbezoTraceableType.Not_Traceable
                                && RequireSerials)
                            {
                                if (WarehouseItemLevel == null)
                                {
                                    //Eek, this shouldn't happen!  But this can find why it's null through the crash reports
                                    throw new Exception($"Warehouse Item Level is null - {Selection.StockItemID}");
                                }
                                // The page receives the handler and the appointment, so it
                                // completes the selection itself.
                                await PushAsync(new SelectSerialsShowAllocationsPage(WarehouseItemLevel, Selection, 
                                    SelectionType == SelectionTypes.FoundStock, ReturnAction, Appointment));
                            }
                            else
                            {
                                await ReturnAction?.Invoke(Selection, null);
                            }

                        } catch (Exception ex) {
                            // Both thrown checks land here, so missing data is reported through
                            // the error handler and does not escape the command.
                            ErrorHandler.HandleError(ex);
                        }
                        finally
                        {
                            IsProcessing = false;
                        }
                    },
                    (nothing) => {
                        // Example: with MaxQuantity 3, a SelectedQuantity of 4 is disabled unless
                        // AllowOverSelection is true. A quantity of 0 or less is always disabled.
                        return Selection.SelectedQuantity > 0 &&
                        (Selection.SelectedQuantity <= Selection.MaxQuantity || Selection.AllowOverSelection);
                    }, Selection)
                );
            }
        }
        #endregion
    }
}
