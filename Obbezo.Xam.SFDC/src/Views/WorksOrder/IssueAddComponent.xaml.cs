/*
 * A modal page where the user picks a stock item, then a warehouse, then a bin, and for serial- or
 * batch-tracked items the individual serials or batch quantities to issue against a works order.
 * Either constructor builds the row templates first, then sets view-model state, then loads
 * material details. Each picker selection clears every choice below it and asks the view model to
 * reload the next level, so choices run in a fixed order: stock item, warehouse, bin, traceable
 * items. The serial and batch handlers keep SelectedTraceableItems and QuantitySelected in step,
 * and for an existing allocation they stop the total from going past QuantityRequired. Scans go
 * straight to the view model, and most handlers report exceptions through the resolved
 * IErrorHandler instead of letting them propagate.
 */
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
using FormsToolkit;
using Acr.UserDialogs;
using ZXing.Mobile;
using Plugin.Media;
using ZXing.Net.Mobile.Forms;
using Syncfusion.XForms.Buttons;
using Syncfusion.SfPicker.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Obbezo.Xam.SFDC.Core;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using ZXingBarcodeFormat = ZXing.BarcodeFormat;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Syncfusion.XForms.PopupLayout;
using Plugin.Media.Abstractions;
using Obbezo.Xam.SFDC.Core.Converters;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueAddComponent : ViewPage<IssueAddComponentVM>, IScanHandler
    {
        #region Private Members

        /// <summary>
        /// The search bar that last raised a text change. FilterContacts reads its text for every
        /// row, and while it is null every row passes the filter.
        /// </summary>
        private Xamarin.Forms.SearchBar searchBar;

        #endregion

        #region Constructor

        /// <summary>
        /// Starts a new issue for the given works order. InitializeComponent must run before
        /// LoadTemplates, because LoadTemplates assigns templates to the named controls created
        /// from XAML. GetMaterialDetails comes last so that it sees the works order ID. Any
        /// exception is reported, and the page keeps whatever had been built before the failure.
        /// </summary>
        public IssueAddComponent(int worksOrderID)
        {
            try
            {
                InitializeComponent();
                LoadTemplates();

                ViewModel.WorksOrderID = worksOrderID;

                ViewModel.GetMaterialDetails();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Reopens an existing material allocation. Setting ExisitingAllocation to true turns on
        /// the QuantityRequired caps checked in the serial, batch and update handlers. All three
        /// properties are set before GetMaterialDetails runs. A null material throws at
        /// material.WorksOrderID, and that exception is caught and reported like any other.
        /// </summary>
        public IssueAddComponent(Material material)
        {
            try
            {
                InitializeComponent();
                LoadTemplates();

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

        /// <summary>
        /// Unlike the event handlers, this has no try/catch, so an exception from the view model's
        /// scan handling reaches whoever awaits this call.
        /// </summary>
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

        /// <summary>
        /// A new stock item invalidates everything below it. The warehouse, bins and traceable
        /// items are cleared and the warehouse picker is disabled before UpdateWarehouses reloads.
        /// Clearing first means no bin or serial from the previous item can stay selected.
        /// </summary>
        private void stockItem_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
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

        /// <summary>
        /// Pops the top modal page from the navigation of the application's main page.
        /// </summary>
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

        /// <summary>
        /// The same cascade one level down. The stock item stays, the bin and traceable choices are
        /// cleared, and then GetBinItems reloads bins for the new warehouse.
        /// </summary>
        private void warehouse_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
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

        /// <summary>
        /// Only Serial and Batch traceable types load traceable items; any other type sets
        /// IsTraceable to false. In both cases the other fields and the Add button are enabled.
        /// TraceableType is read from SelectedStockItem, so a stock item must already be chosen. If
        /// it is null, the resulting exception is caught and reported.
        /// </summary>
        private void binItem_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
                ViewModel.TraceableItems = null;
                ViewModel.SelectedTraceableItem = null;

                if (ViewModel.SelectedStockItem.TraceableType == TraceableType.Serial ||
                    ViewModel.SelectedStockItem.TraceableType == TraceableType.Batch)
                    ViewModel.GetTraceableItems();
                else
                    ViewModel.IsTraceable = false;

                ViewModel.OtherFieldsEnabled = true;
                ViewModel.EnableAddComponent = true;
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Remembers the sender as the search bar and reapplies FilterContacts to the serial list.
        /// While the list has no DataSource, nothing is filtered.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                searchBar = sender as SearchBar;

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

        /// <summary>
        /// Case-insensitive substring match of the search text against IdentificationNo. For
        /// example, "ab1" matches "XAB12". With no search bar or null text, every row is kept. A
        /// row that throws here is reported and hidden, because the handler returns false.
        /// </summary>
        private bool FilterContacts(object obj)
        {
            try
            {
                if (searchBar == null || searchBar.Text == null)
                    return true;

                if ((obj as TraceableItem).IdentificationNo.ToLower().Contains(searchBar.Text.ToLower()))
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
                return false;
            }
        }

        /// <summary>
        /// The context-menu item's CommandParameter, turned to a string, identifies the serial that
        /// DeleteSerial removes.
        /// </summary>
        private void SerialDelete(object sender, EventArgs e)
        {
            try
            {
                var mi = (MenuItem)sender;
                ViewModel.DeleteSerial(mi.CommandParameter.ToString());
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Copies the numeric box into SerialQtyValue and clamps it to the selected item's
        /// QuantityAvailable. For example, typing 7 with 5 available writes 5 to both. Nothing
        /// happens when no traceable item is selected or the value does not parse as a decimal.
        /// There is no lower bound here, and no try/catch.
        /// </summary>
        private void serialQty_Changed(object sender, Syncfusion.SfNumericUpDown.XForms.ValueEventArgs e)
        {
            decimal newValue;

            if (ViewModel.SelectedTraceableItem != null && decimal.TryParse(e.Value.ToString(), out newValue))
            {
                SerialQty.Value = newValue;
                ViewModel.SerialQtyValue = newValue;

                if (newValue > ViewModel.SelectedTraceableItem.QuantityAvailable)
                {
                    SerialQty.Value = ViewModel.SelectedTraceableItem.QuantityAvailable;
                    ViewModel.SerialQtyValue = ViewModel.SelectedTraceableItem.QuantityAvailable;
                }
            }
        }

        /// <summary>
        /// Each change rebuilds SelectedTraceableItems from scratch out of the list's current
        /// selection, rather than applying only the added and removed items. UpdateQuantitySelected
        /// then recomputes the total.
        /// </summary>
        private void SerialItemChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            try
            {
                var addedItems = e.AddedItems;
                var removedItems = e.RemovedItems;

                ViewModel.SelectedTraceableItems.Clear();

                // For an existing allocation that is already at or above the required quantity, a
                // change that only added items has its current item taken back out of the
                // selection, and a warning is shown. Deselections still pass, so the user can drop
                // back under the cap. DisplayAlert is not awaited, so the rebuild below continues
                // at once.
                if (ViewModel.ExisitingAllocation && ViewModel.QuantitySelected >= ViewModel.QuantityRequired && removedItems.Count == 0)
                {
                    serialListView.SelectedItems.Remove(serialListView.CurrentItem);
                    base.DisplayAlert("Issue Warning", "Quantity to issue has been reached", "OK");
                }

                // Every serial counts as exactly one unit, whatever quantity it held before.
                foreach (TraceableItem serial in serialListView.SelectedItems)
                {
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

        /// <summary>
        /// When the tapped batch is not yet chosen, it is added with quantity 1, and the box shows
        /// 1. The exception is an existing allocation already at its cap, where the current item is
        /// deselected and a warning is shown instead. When the batch is already chosen, its stored
        /// quantity is loaded into the box so that UpdateTraceableItem can change it. Matching uses
        /// ==, so it finds the same item object held in SelectedTraceableItems.
        /// </summary>
        private void BatchItemTapped(object sender, ItemSelectionChangedEventArgs e)
        {
            try
            {
                if (ViewModel.SelectedTraceableItem != null)
                {
                    var selected = ViewModel.SelectedTraceableItems.FirstOrDefault(x => x == ViewModel.SelectedTraceableItem);

                    if (selected == null)
                    {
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

        /// <summary>
        /// Does nothing unless the selected batch is in the chosen list. Otherwise it removes that
        /// batch, clears the selection and recomputes the total. It then swaps in a new collection
        /// sorted by IdentificationNo, so bindings pick up a freshly ordered list.
        /// </summary>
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
                        ViewModel.UpdateQuantitySelected();

                        ViewModel.SelectedTraceableItems = new System.Collections.ObjectModel.ObservableCollection<TraceableItem>(ViewModel.SelectedTraceableItems.OrderBy(x => x.IdentificationNo));
                    }
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Applies the edited quantity to the chosen batch.
        /// </summary>
        private void UpdateTraceableItem(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.SelectedTraceableItem != null)
                {
                    // Projected total = current total − this batch's stored quantity + new value.
                    // For example, a total of 10, a batch holding 3 and a new value of 5 give 12.
                    // With an existing allocation requiring 11, that is refused with a warning and
                    // nothing changes.
                    var newTotalQuantity = ViewModel.QuantitySelected + (ViewModel.SerialQtyValue - ViewModel.SelectedTraceableItem.Quantity);

                    if (ViewModel.ExisitingAllocation && newTotalQuantity > ViewModel.QuantityRequired)
                    {
                        base.DisplayAlert("Issue Warning", "Quantity to issue has been reached", "OK");
                    }
                    else
                    {
                        var selected = ViewModel.SelectedTraceableItems.FirstOrDefault(x => x == ViewModel.SelectedTraceableItem);

                        // The batch is removed and added back only when the new quantity is above
                        // zero, so entering 0 drops it from the chosen list. The new quantity is
                        // written onto the SelectedTraceableItem object itself. A batch that is
                        // not in the list only triggers the total recompute.
                        if (selected != null)
                        {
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

        /// <summary>
        /// Adds SerialQtyValue as a traceable quantity when it is positive; zero and negative
        /// values are ignored.
        /// </summary>
        private async void SerialQuantityChanged()
        {
            try
            {
                var qtyValue = ViewModel.SerialQtyValue;
                if (qtyValue > 0)
                    ViewModel.AddTraceableQuantity(qtyValue);
            }
            catch (Exception ex)
            {
                Models.AppContainer.Container
                    .Resolve<Models.Interfaces.IErrorHandler>()
                    .HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Stock item row: the code, with the name indented beneath it. FindStyle runs inside the
        /// factory, so styles are looked up again each time a row is created. A missing style
        /// leaves the label unstyled.
        /// </summary>
        private DataTemplate CreateCodeNameTemplate()
        {
            return new DataTemplate(() =>
            {
                var codeLabel = new Label
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = FindStyle("LabelFieldStyle"),
                    HeightRequest = 20
                };
                codeLabel.SetBinding(Label.TextProperty, "Code");

                var nameLabel = new Label
                {
                    Margin = new Thickness(15, -5, 0, 10),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = FindStyle("LabelGreyFieldStyle"),
                    HeightRequest = 20
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var layout = new StackLayout();
                layout.Children.Add(codeLabel);
                layout.Children.Add(nameLabel);
                return layout;
            });
        }

        private sealed partial class fd
        {
            /// <summary>
            /// Warehouse row: the warehouse name, then three equal columns for in-stock, allocated
            /// and free stock at two decimals, then a one-unit divider. The first format has
            /// leading spaces, which pad the in-stock figure.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new StackLayout();

                var warehouseLabel = new Label
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = (Style)FindStaticResource("LabelFieldStyle"),
                    HeightRequest = 20
                };
                warehouseLabel.SetBinding(Label.TextProperty, new Binding("WarehouseName"));
                root.Children.Add(warehouseLabel);

                var details = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0)
                };

                var stockGrid = new Grid();
                stockGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
                stockGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
                stockGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });

                stockGrid.Children.Add(CreateQuantityLabel("InStock", "      {0:0.00}", 0));
                stockGrid.Children.Add(CreateQuantityLabel("Allocated", "{0:0.00}", 1));
                stockGrid.Children.Add(CreateQuantityLabel("FreeStock", "{0:0.00}", 2));

                details.Children.Add(stockGrid);

                var divider = new BoxView
                {
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5, 0, 5, 0)
                };
                // The divider is coloured only when ObbezoGrey resolves to a Color. A missing or
                // non-colour resource leaves its default background.
                var dividerColor = FindStaticResource("ObbezoGrey");
                if (dividerColor is Color color)
                {
                    divider.BackgroundColor = color;
                }
                details.Children.Add(divider);

                root.Children.Add(details);
                return root;
            }

            /// <summary>
            /// Places a grey label in the given grid column with a formatted binding. The font size
            /// is a dynamic resource, so it follows later changes to FontMediumSmall.
            /// </summary>
            private Label CreateQuantityLabel(string path, string stringFormat, int column)
            {
                var label = new Label
                {
                    VerticalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(0),
                    HeightRequest = 25,
                    Style = (Style)FindStaticResource("LabelGreyFieldStyle")
                };
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
                label.SetDynamicResource(Label.FontSizeProperty, "FontMediumSmall");
                return label;
            }

            /// <summary>
            /// Checks each element of parentValues in order, looking only at its own Resources,
            /// then checks the application resources. It returns null when the key is absent, so
            /// the style casts above give a null style instead of throwing.
            /// </summary>
            private object FindStaticResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                return null;
            }
        }

        /// <summary>
        /// Bin row: Name in a 70-part column and QuantityInStock in a 30-part column.
        /// </summary>
        private DataTemplate CreateStockItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });

                var nameLabel = CreateFieldLabel("Name");
                Grid.SetColumn(nameLabel, 0);
                grid.Children.Add(nameLabel);

                var stockLabel = CreateFieldLabel("QuantityInStock");
                Grid.SetColumn(stockLabel, 1);
                grid.Children.Add(stockLabel);

                var layout = new StackLayout();
                layout.Children.Add(grid);
                return layout;
            });
        }

        /// <summary>
        /// Field label with a fixed height of 40, bound to the given path and styled by
        /// LabelFieldStyle through FindStyle.
        /// </summary>
        private Label CreateFieldLabel(string path)
        {
            var label = new Label
            {
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Style = FindStyle("LabelFieldStyle"),
                HeightRequest = 40
            };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// Looks in the page's resources, then the application's. A value found under the key that
        /// is not a Style gives null through the as cast, the same as a missing key.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }



        /// <summary>
        /// Serial row in 50/30/20 columns: identification number, use-by date as day/month/year
        /// (shown only while ShowUseByDate is true), and available quantity at two decimals. Here
        /// the style is indexed straight from the application resources, not found through
        /// FindStyle.
        /// </summary>
        StackLayout CartItemsList_DataTemplate()
        {
            StackLayout IssueAddComponentView = new StackLayout();
            IssueAddComponentView.Margin = new Thickness(5);

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

            Label IdentificationNoLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["LabelFieldStyle"]
            };
            IdentificationNoLabel.SetDynamicResource(Label.FontSizeProperty, "FontSmall");

            IdentificationNoLabel.SetValue(Grid.RowProperty, 0);
            IdentificationNoLabel.SetValue(Grid.ColumnProperty, 0);
            IdentificationNoLabel.SetBinding(Label.TextProperty, new Binding("IdentificationNo"));
            grid.Children.Add(IdentificationNoLabel);

            Label UseByDateLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["LabelFieldStyle"]
            };
            UseByDateLabel.SetDynamicResource(Label.FontSizeProperty, "FontSmall");

            UseByDateLabel.SetValue(Grid.RowProperty, 0);
            UseByDateLabel.SetValue(Grid.ColumnProperty, 1);
            UseByDateLabel.SetBinding(Label.TextProperty, new Binding("UseByDate") { StringFormat = "{0:dd/MM/yyyy}" });
            UseByDateLabel.SetBinding(Label.IsVisibleProperty, new Binding("ShowUseByDate"));
            grid.Children.Add(UseByDateLabel);

            Label QuantityAvailableLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["LabelFieldStyle"]
            };
            QuantityAvailableLabel.SetDynamicResource(Label.FontSizeProperty, "FontSmall");

            QuantityAvailableLabel.SetValue(Grid.RowProperty, 0);
            QuantityAvailableLabel.SetValue(Grid.ColumnProperty, 2);
            QuantityAvailableLabel.SetBinding(Label.TextProperty, new Binding("QuantityAvailable") { StringFormat = "{0:0.00}" });

            grid.Children.Add(QuantityAvailableLabel);

            IssueAddComponentView.Children.Add(grid);

            return IssueAddComponentView;
        }



        private sealed partial class fh
        {
            /// <summary>
            /// Batch row in 30/15/55 columns: bin name, available quantity and identification
            /// number.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var stackLayout = new StackLayout();
                stackLayout.Margin = new Thickness(5d);

                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(55, GridUnitType.Star) });

                grid.Children.Add(CreateFieldLabel("BinName", 0));
                grid.Children.Add(CreateFieldLabel("QuantityAvailable", 1));
                grid.Children.Add(CreateFieldLabel("IdentificationNo", 2));

                stackLayout.Children.Add(grid);
                return stackLayout;
            }

            /// <summary>
            /// Each label sits in row 0 of the given column, with LabelFieldStyle and a FontSmall
            /// font size that tracks resource changes.
            /// </summary>
            private Label CreateFieldLabel(string bindingPath, int column)
            {
                var label = new Label();
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, new Binding(bindingPath));
                label.Style = (Style)FindStaticResource("LabelFieldStyle");
                label.SetDynamicResource(Label.FontSizeProperty, "FontSmall");
                return label;
            }

            /// <summary>
            /// The same search order as the warehouse template's lookup. The difference is that a
            /// key found nowhere throws KeyNotFoundException naming the key, so a missing style
            /// fails row creation instead of yielding null.
            /// </summary>
            private object FindStaticResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                            return value;
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }

        private sealed partial class fd
        {
            /// <summary>
            /// The elements searched for resources, in order. LoadTemplates sets them to the
            /// warehouse picker and then the page, and they must be set before LoadDataTemplate
            /// runs.
            /// </summary>
            internal object[] parentValues;
        }

        private sealed partial class fh
        {
            /// <summary>
            /// The elements searched for resources, in order. LoadTemplates sets them to the batch
            /// list and then the page, before any row is built.
            /// </summary>
            internal object[] parentValues;
        }

        /// <summary>
        /// Row templates of the pickers and traceable lists: stock items by code and name,
        /// warehouses with their stock, bins with their quantity, serials with their dates and
        /// batches with their bin.
        /// </summary>
        private void LoadTemplates()
        {
            stockItemCombo.ItemTemplate = CreateCodeNameTemplate();
            // The template delegate keeps this instance alive, so its parentValues stay in place
            // for every row the picker creates later.
            warehouseCombo.ItemTemplate = new DataTemplate(new fd { parentValues = new object[] { warehouseCombo, this } }.LoadDataTemplate);
            binCombo.ItemTemplate = CreateStockItemTemplate();
            serialListView.ItemTemplate = new DataTemplate(CartItemsList_DataTemplate);
            batchListView.ItemTemplate = new DataTemplate(new fh { parentValues = new object[] { batchListView, this } }.LoadDataTemplate);
        }
    }
}
