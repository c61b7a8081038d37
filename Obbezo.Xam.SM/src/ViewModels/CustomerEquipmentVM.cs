/*
 * Lists a customer's equipment fetched online, grouped by location, so the user can pick an item
 * to add to a case. LoadDataInternal sends the customer account and OnlineFilterText to UoW, then
 * sets LimitedResults and ResultString from the paged result. ScanCommand and OnlineSearchCommand
 * both reload through LoadData(true); the scan first replaces the filter with the barcode.
 * EquipmentSelected rejects items whose ID is in CurrentCaseEquipment. For any other item it asks
 * for confirmation, and on Yes adds the item to CaseModel and leaves the page.
 */
using Obbezo.Xam.SM.DeviceFeatures;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Infrastructure.Responses;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
	public class CustomerEquipmentVM : GroupedListWithSearchVM<EquipmentGroup, CaseEquipment>
	{
        /// <summary>
        /// Factory signature holding only the caller-supplied constructor arguments; the unit of
        /// work, repository and error handler are not part of it.
        /// </summary>
        public delegate CustomerEquipmentVM Factory(IEnumerable<long> currentCaseEquipment, CaseModel caseModel);

        private string _OnlineFilterText;
        private CaseModel CaseModel;
        /// <summary>
        /// IDs of the equipment already on the case, which EquipmentSelected checks
        /// ObbezoEquipmentID against; a null list counts as no equipment.
        /// </summary>
        private IEnumerable<long> CurrentCaseEquipment;

        public override string LoadingMessage { get => "Loading Customer Equipment (Online)"; }

        public override ICommand ItemSelectedCommand => new Command(EquipmentSelected);

        public string OnlineFilterText
        {
            get => _OnlineFilterText;
            set
            {
                // Ordinal comparison, so a change of letter case alone still counts as a change
                // and raises PropertyChanged.
                if (string.Equals(_OnlineFilterText, value, StringComparison.Ordinal))
                    return;

                _OnlineFilterText = value;
                OnPropertyChanged();
            }
        }

        private bool _LimitedResults;
        public bool LimitedResults
        {
            get => _LimitedResults;
            set
            {
                if (_LimitedResults == value)
                    return;

                _LimitedResults = value;
                OnPropertyChanged();
            }
        }

        private string _ResultString;
        public string ResultString
        {
            get => _ResultString;
            set
            {
                if (string.Equals(_ResultString, value, StringComparison.Ordinal))
                    return;

                _ResultString = value;
                OnPropertyChanged();
            }
        }

        public CustomerEquipmentVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler,
            IEnumerable<long> currentCaseEquipment, CaseModel caseModel) : base(uow, repo, errorHandler)
        {
            CaseModel = caseModel;
            CurrentCaseEquipment = currentCaseEquipment;
        }

        public ICommand ScanCommand
        {
            get
            {
                return new NoOverlapCommand(async () =>
                {
                    // The scanned code replaces any typed filter text, and the reload then
                    // searches online with it.
                    OnlineFilterText = await CameraScan.BarcodeRequested(_Navigation);
                    await LoadData(true);
                });
            }
        }

        public void EquipmentSelected(object item)
        {
            try
            {
                var equip = item as CaseEquipment;
                if (equip != null)
                {
                    // With a null ID list the null-coalescing yields false, so the item goes on to
                    // the confirmation question.
                    if (CurrentCaseEquipment?.Contains(equip.ObbezoEquipmentID) ?? false)
                    {
                        // Notify this Equipment already exists on the case
                        FormsToolkit.MessagingService.Current.SendMessage("DisplayAlert", new FormsToolkit.MessagingServiceAlert()
                        {
                            Message = "This equipment is already on the case.",
                            Cancel = "OK",
                            Title = "Invalid Selection"
                        });
                    }
                    else
                    {
                        // Confirm user wants to add Equipment to case
                        FormsToolkit.MessagingService.Current.SendMessage("DisplayQuestion", new FormsToolkit.MessagingServiceQuestion()
                        {
                            Question = "Would you like to add this equipment to the case?",
                            Positive = "Yes",
                            Negative = "No",
                            Title = "Confirm Addition",
                            OnCompleted = async (result) =>
                            {
                                // OnCompleted runs after the user answers, outside the outer try,
                                // so this catch is what sends failures of the add or the pop to
                                // ErrorHandler.
                                try
                                {
                                    if (result)
                                    {
                                        // Add equipment to the case
                                        await UoW.AddEquipmentToCase(equip, CaseModel);
                                        // The page is left only after the add completes; answering
                                        // No keeps the user on the list.
                                        await PopAsync();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ErrorHandler.HandleError(ex);
                                }
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        public ICommand OnlineSearchCommand => new Command(async () => await LoadData(true));

        protected override async Task<IEnumerable<EquipmentGroup>> LoadDataInternal()
        {
            // A case with no customer account ID sends 0, and a null filter is sent as an empty
            // string.
            var pagedResult = await UoW.GetObbezoEquipmentsByCustomer(CaseModel.SLCustomerAccountID.GetValueOrDefault(), OnlineFilterText??"");

            // Items are grouped by LocationFull, with the key copied onto each group; the query is
            // deferred, so the groups are built when the caller enumerates it.
            var results = pagedResult.Results.GroupBy(c => { return c.LocationFull; })
                .Select(c =>
                {
                    var group = new EquipmentGroup();
                    group.Reset(c, false);
                    group.LocationFull = c.Key;
                    return group;
                });

            // For example, ItemCount 120 and PageSize 50 set LimitedResults true and ResultString
            // to "Displaying 50 of 120".
            LimitedResults = pagedResult.ItemCount > pagedResult.PageSize;
            ResultString = $"Displaying {pagedResult.PageSize} of {pagedResult.ItemCount}";
            return results;
        }
    }
}
