using Autofac;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IContainer = Autofac.IContainer;
using ItemSelectionChangedEventArgs = Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueAddComponent : ViewPage<IssueAddComponentVM>, IScanHandler
    {
        #region Private Members

        private Xamarin.Forms.SearchBar searchBar;

        #endregion

        #region Constructor

        public IssueAddComponent(int worksOrderID)
        {
            // Any construction failure goes to the error handler instead of escaping to the caller
            // that opens the page.
            try
            {
                InitializeComponent();

                // The works order must be set before GetMaterialDetails runs, because the details
                // are loaded for it.
                ViewModel.WorksOrderID = worksOrderID;

                ViewModel.GetMaterialDetails();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        public IssueAddComponent(Material material)
        {
            try
            {
                InitializeComponent();

                // This flag switches on the quantity-required checks in the selection and update
                // handlers.
                ViewModel.ExisitingAllocation = true;
                ViewModel.WorksOrderID = material.WorksOrderID;
                ViewModel.ExisitingMaterial = material;

                ViewModel.GetMaterialDetails();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        #endregion

        #region IScanHandler Methods

        public async Task HandleScan(Models.Infrastructure.Barcode barcode)
        {
            await ViewModel.HandleScan(barcode);
        }

        #endregion

        #region Event Handlers

        private void addIssueNewComponent_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.AddIssueComponent();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        private void stockItem_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
                // Everything downstream of the stock item is cleared so that warehouse, bin and
                // traceable data from the previous item is never kept. The warehouse picker stays
                // disabled until the warehouses are reloaded.
                ViewModel.SelectedWarehouse = null;
                ViewModel.SelectedBinItem = null;
                ViewModel.BinItems = null;
                ViewModel.TraceableItems = null;
                ViewModel.SelectedTraceableItem = null;
                ViewModel.WarehouseEnabled = false;

                ViewModel.UpdateWarehouses();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        private async void close_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        #endregion

        private void warehouse_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
                // Bin and traceable selections depend on the warehouse, so they are reset before
                // the bins are fetched again.
                ViewModel.SelectedBinItem = null;
                ViewModel.BinItems = null;
                ViewModel.TraceableItems = null;
                ViewModel.SelectedTraceableItem = null;
                
                ViewModel.GetBinItems();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        private void binItem_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
                ViewModel.TraceableItems = null;
                ViewModel.SelectedTraceableItem = null;

                // Only serial or batch items have a traceable list to choose from. Any other type
                // turns the traceable section off.
                if (ViewModel.SelectedStockItem.TraceableType == TraceableType.Serial ||
                    ViewModel.SelectedStockItem.TraceableType == TraceableType.Batch)
                    ViewModel.GetTraceableItems();
                else
                    ViewModel.IsTraceable = false;

                // Extra fields and the add button become available only once a bin has been
                // chosen.
                ViewModel.OtherFieldsEnabled = true;
                ViewModel.EnableAddComponent = true;
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The sender is kept so that FilterContacts reads the latest search text.
                searchBar = sender as SearchBar;

                // The data source is null until the list has been bound, so filtering is skipped
                // until then.
                if (serialListView.DataSource != null)
                {
                    serialListView.DataSource.Filter = FilterContacts;
                    serialListView.DataSource.RefreshFilter();
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        private bool FilterContacts(object obj)
        {
            try
            {
                // With no search bar or no text yet, every item is shown.
                if (searchBar == null || searchBar.Text == null)
                    return true;

                // This is a case-insensitive substring match on the identification number.
                if ((obj as TraceableItem).IdentificationNo.ToLower().Contains(searchBar.Text.ToLower()))
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
                // An item that throws during filtering is hidden rather than shown.
                return false;
            }
        }

        private void SerialDelete(object sender, EventArgs e)
        {
            try
            {
                var mi = (MenuItem)sender;
                // The menu item's command parameter, converted to a string, identifies the serial
                // to delete.
                ViewModel.DeleteSerial(mi.CommandParameter.ToString());
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        private void serialQty_Changed(object sender, Syncfusion.SfNumericUpDown.XForms.ValueEventArgs e)
        {
            decimal newValue;

            if (ViewModel.SelectedTraceableItem != null && decimal.TryParse(e.Value.ToString(), out newValue))
            {
                SerialQty.Value = newValue;
                ViewModel.SerialQtyValue = newValue;

                // The entered value is stored first and then capped at the available quantity. For
                // example, 6 entered against 4 available leaves both the control and the view
                // model at 4.
                if (newValue > ViewModel.SelectedTraceableItem.QuantityAvailable)
                {
                    SerialQty.Value = ViewModel.SelectedTraceableItem.QuantityAvailable;
                    ViewModel.SerialQtyValue = ViewModel.SelectedTraceableItem.QuantityAvailable;
                }
            }
        }

        private void SerialItemChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            try
            {
                var addedItems = e.AddedItems;
                var removedItems = e.RemovedItems;

                // The selected list is rebuilt from the list view's whole current selection each
                // time, so it is cleared first to avoid counting an item twice.
                ViewModel.SelectedTraceableItems.Clear();

                // Once the required quantity is met, a change that only adds items has the touched
                // item taken back out before totals are rebuilt. Changes that remove items always
                // go through, so the user can still drop back under the cap.
                if (ViewModel.ExisitingAllocation && ViewModel.QuantitySelected >= ViewModel.QuantityRequired && removedItems.Count == 0)
                {
                    serialListView.SelectedItems.Remove(serialListView.CurrentItem);
                    base.DisplayAlert("Issue Warning", "Quantity to issue has been reached", "OK");
                }

                foreach (TraceableItem serial in serialListView.SelectedItems)
                {
                    // A serial item is always one unit, so its quantity is forced to 1 whatever it
                    // held before.
                    serial.Quantity = 1;
                    ViewModel.AddTraceableQuantity(serial);
                }

                ViewModel.UpdateQuantitySelected();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        private void BatchItemTapped(object sender, ItemSelectionChangedEventArgs e)
        {
            try
            {
                if (ViewModel.SelectedTraceableItem != null)
                {
                    // Lookup is by reference, so only the same object instance counts as already
                    // selected.
                    var selected = ViewModel.SelectedTraceableItems.FirstOrDefault(x => x == ViewModel.SelectedTraceableItem);

                    if (selected == null)
                    {
                        // The required-quantity cap is only enforced when the page was opened for
                        // an existing allocation.
                        if (ViewModel.ExisitingAllocation && ViewModel.QuantitySelected >= ViewModel.QuantityRequired)
                        {
                            serialListView.SelectedItems.Remove(serialListView.CurrentItem);
                            base.DisplayAlert("Issue Warning", "Quantity to issue has been reached", "OK");
                        }
                        else
                        {
                            SerialQty.Value = 1;
                            ViewModel.SerialQtyValue = 1;

                            ViewModel.AddTraceableQuantity(1);
                        }
                    }
                    else
                    {
                        // Tapping a batch that is already selected shows its stored quantity
                        // instead of resetting the entry to 1.
                        SerialQty.Value = selected.Quantity;
                        ViewModel.SerialQtyValue = selected.Quantity;
                    }
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        private void DeleteTraceableItem(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.SelectedTraceableItem != null)
                {
                    var selected = ViewModel.SelectedTraceableItems.FirstOrDefault(x => x == ViewModel.SelectedTraceableItem);

                    if (selected != null)
                    {
                        ViewModel.SelectedTraceableItems.Remove(selected);
                        ViewModel.SelectedTraceableItem = null;

                        ViewModel.SelectedTraceableItems.OrderBy(x => x.IdentificationNo);
                    }
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        private void UpdateTraceableItem(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.SelectedTraceableItem != null)
                {
                    // Worked example: with 8 selected in total, an entry of 5 and a stored
                    // quantity of 2 for this item, the new total is 8 + (5 - 2) = 11. If the
                    // required quantity is 10 and this is an existing allocation, the warning is
                    // shown and nothing is changed.
                    var newTotalQuantity = ViewModel.QuantitySelected + (ViewModel.SerialQtyValue - ViewModel.SelectedTraceableItem.Quantity);

                    if (ViewModel.ExisitingAllocation && newTotalQuantity > ViewModel.QuantityRequired)
                    {
                        base.DisplayAlert("Issue Warning", "Quantity to issue has been reached", "OK");
                    }
                    else
                    {
                        var selected = ViewModel.SelectedTraceableItems.FirstOrDefault(x => x == ViewModel.SelectedTraceableItem);

                        if (selected != null)
                        {
                            // The item is removed and re-added with the new quantity. A quantity
                            // of zero or less leaves it removed, so setting 0 acts as a delete.
                            ViewModel.SelectedTraceableItems.Remove(selected);

                            var quantity = ViewModel.SerialQtyValue;

                            if (quantity > 0)
                            {
                                var item = ViewModel.SelectedTraceableItem;
                                item.Quantity = quantity;

                                ViewModel.AddTraceableQuantity(item);

                                ViewModel.SelectedTraceableItems.OrderBy(x => x.IdentificationNo);
                            }
                        }

                        ViewModel.UpdateQuantitySelected();
                    }
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }
    }
}
