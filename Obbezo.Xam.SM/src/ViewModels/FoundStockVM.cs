/*
 * Checks whether the stock counted for a part covers what the part needs. It holds the warehouse
 * item level, the requested quantity, the appointment and a success callback. It also creates a
 * StockQuantitySelection that the user fills in. The needed amount is the quantity already
 * allocated plus the requested quantity. Submitting with enough stock pops this page and calls the
 * callback. Otherwise it shows an alert and pops two pages without calling it.
 */
using System;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.DevicesFeatures;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class FoundStockVM : NavigationVM
    {
        public delegate FoundStockVM Factory(CaseAppointment apt, WarehouseItemLevel whItemLevel, decimal requestedQuantity, Action successHandler);
        #region Props
        private WarehouseItemLevel _WHItemLevel;
        private decimal _requestedQuantity;

        private StockQuantitySelection _stockCount;
        private CaseAppointment _appointment;
        private Action _successHandler;

        public WarehouseItemLevel WHItemLevel
        {
            get
            {
                return _WHItemLevel;
            }
            set
            {
                if (object.Equals(_WHItemLevel, value))
                {
                    return;
                }

                _WHItemLevel = value;
                // RequiredStockLevelForFulfilment is computed from this property, so its change is
                // raised as well.
                this.OnPropertyChanged("RequiredStockLevelForFulfilment");
                this.OnPropertyChanged("WHItemLevel");
            }
        }

        public decimal RequestedQuantity
        {
            get
            {
                return _requestedQuantity;
            }
            set
            {
                if (object.Equals(_requestedQuantity, value))
                {
                    return;
                }

                _requestedQuantity = value;
                // The required level also depends on the requested quantity, so it is raised here
                // too.
                this.OnPropertyChanged("RequiredStockLevelForFulfilment");
                this.OnPropertyChanged("RequestedQuantity");
            }
        }

        public StockQuantitySelection StockCount
        {
            get
            {
                return _stockCount;
            }
            set
            {
                if (object.Equals(_stockCount, value))
                {
                    return;
                }

                _stockCount = value;
                this.OnPropertyChanged("StockCount");
            }
        }

        /// <summary>
        /// Worked example: with 3 units already allocated and 2 requested, the required level is 5.
        /// A null WHItemLevel makes this getter throw.
        /// </summary>
        public decimal RequiredStockLevelForFulfilment
        {
            get
            {
                return this.WHItemLevel.AllocatedQuantity + this.RequestedQuantity;
            }
        }

        public CaseAppointment Appointment
        {
            get
            {
                return _appointment;
            }
            set
            {
                if (object.Equals(_appointment, value))
                {
                    return;
                }

                _appointment = value;
                this.OnPropertyChanged("Appointment");
            }
        }

        /// <summary>
        /// Private, and set only from the constructor; SubmitCommand invokes it only when the
        /// counted stock is enough.
        /// </summary>
        private Action SuccessHandler
        {
            get
            {
                return _successHandler;
            }
            set
            {
                if (object.Equals(_successHandler, value))
                {
                    return;
                }

                _successHandler = value;
                this.OnPropertyChanged("SuccessHandler");
            }
        }


        #endregion

        public FoundStockVM(IUnitOfWork uow, ILocalRepository repo,
            IErrorHandler errorHandler,
            CaseAppointment apt, WarehouseItemLevel whItemLevel, decimal requestedQuantity, Action successHandler) : base(uow, repo, errorHandler)
        {
            WHItemLevel = whItemLevel;
            RequestedQuantity = requestedQuantity;
            SuccessHandler = successHandler;
            Appointment = apt;

            // The selection starts with AllowOverSelection set and takes the stock item and its ID
            // from whItemLevel; a null whItemLevel throws here.
            StockCount = new StockQuantitySelection() { AllowOverSelection = true,  StockItem = whItemLevel.StockItem, StockItemID = whItemLevel.StockItemID };
        }

        public ICommand SubmitCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The test is inclusive, so in the example above a count of exactly 5 passes
                    // and 4 fails.
                    if (StockCount.SelectedQuantity >= this.RequiredStockLevelForFulfilment)
                    {
                        await PopAsync();
                        SuccessHandler?.Invoke();
                    }
                    else
                    {
                        // The wording depends on HasAllocations, pointing to existing allocations
                        // as the cause when there are any.
                        string stockLevelMsg = WHItemLevel.HasAllocations ? "Not enough stock was found to use the part due to existing allocations." : "Not enough stock was found to use the part.";
                        RequestAlert("Insufficient Stock", stockLevelMsg, "OK", SMSoundPlayer.Sounds.Error);
                        // Two pops take the user off this page and the one beneath it, and the
                        // success callback is never invoked on this path.
                        await PopAsync();
                        await PopAsync();
                    }
                });
            }
        }

    }
}
