/*
 * Shows a single works order: its operations as tappable cards, its materials with a search filter
 * and an issue popup, and a book-in flow for the finished item. Once its XAML is loaded, the page
 * builds three templates in code and then hands the order to its view model. Every handler calls
 * into that view model, and each time the page appears it asks the view model to collect the
 * order's details. The event handlers catch their own exceptions and pass them to the error
 * handler resolved from the container. The nested template classes hold a reference back to the
 * page, so their taps and buttons reach its handlers and resources.
 */
using System;
using System.Linq;
using Autofac;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Views.WorksOrder;
using System.Runtime.CompilerServices;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Services;
using System.Security.Cryptography;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using ZXing.Mobile;
using Syncfusion.XForms.ProgressBar;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Syncfusion.XForms.Accordion;
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Extensions;
using System.ComponentModel;
using Xamarin.Forms.PlatformConfiguration;
using ZXing.Net.Mobile.Forms.Android;
using Obbezo.Xam.SFDC.Converters;
using SFDCModels = Obbezo.Xam.SFDC.Models;
using Xamarin.Forms.Extended;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Microsoft.AppCenter.Analytics;
using Syncfusion.SfPopupLayout.XForms;
using Xamarin.Forms.Internals;
using FormsToolkit;
using Syncfusion.SfBusyIndicator.XForms;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WorkOrderDetail : ViewPage<WorkOrderDetailVM>, IScanHandler
    {
        /// <summary>
        /// Last search bar that raised a text change. FilterContacts reads its text each time the
        /// materials filter runs, and while it is null every material passes.
        /// </summary>
        private SearchBar searchBar; 

        /// <summary>
        /// Builds the page and hands the order to the view model. Any exception, including one from
        /// loading the XAML, is reported through the error handler rather than thrown, so the page
        /// can still be created in a partly built state.
        /// </summary>
        public WorkOrderDetail(WorkOrder workOrder )
        {
            try
            {
                InitializeComponent();
                // LoadTemplates reads operationsListView, popUpBookInConfirmed and IssuePopup,
                // which are only assigned once the XAML is loaded, so it must follow
                // InitializeComponent.
                LoadTemplates();
                // Set last, so the order reaches the view model after every template is in place;
                // if an earlier step throws, this line is skipped and the view model is given no
                // order.
                ViewModel.WorkOrder = workOrder;
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }
       
        /// <summary>
        /// Tap handler attached to every operation card by the em template. The card is built as a
        /// Frame, so the sender cast holds for those cards.
        /// </summary>
        private async void FrameSelected(object sender, EventArgs e)
        {
            try
            {
                // The frame's BindingContext is the list item the card was created for; if that
                // item is not an Operation the cast throws and the error is reported instead of
                // selecting anything.
                var operation = (Operation)((Frame)sender).BindingContext;
               await ViewModel.OperationSelected(operation);
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }
        
        /// <summary>
        /// Loads the finished item's bins before the quantity popup opens, so the bin choices are
        /// ready when it shows; if loading throws, the popup is not shown.
        /// </summary>
        private async void bookInBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Get bin
                await ViewModel.GetFinishedItemBins();
                //Show Popup
                popUpQuantity.Show(false);
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        private async void BookInQtyButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The popup is closed before booking starts, so it stays closed even when BookIn
                // later throws.
                popUpQuantity.Dismiss();
                await ViewModel.BookIn();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }

        }

        /// <summary>
        /// Runs every time the page appears, so the order's details are collected again on each
        /// return to the page.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                await ViewModel.CollectWorksOrderDetails();
                // base.OnAppearing runs only after the details have been collected.
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// Entry point for scans routed to this page through IScanHandler; the view model decides
        /// what the barcode means. There is no try block here, so exceptions reach the caller.
        /// </summary>
        public async Task HandleScan(Barcode barcode) => await ViewModel.HandleScan(barcode);

        /// <summary>
        /// Wired to the search bar's text change. The same predicate is assigned again on every
        /// keystroke, and RefreshFilter re-evaluates every material against it.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Kept in the field because FilterContacts is later called by the data source,
                // which passes only the item and not the search bar.
                searchBar = sender as SearchBar;

                // Before the materials list has a data source, nothing is filtered and the text is
                // only remembered.
                if(materialsListView.DataSource != null)
                {
                    materialsListView.DataSource.Filter = FilterContacts;
                    materialsListView.DataSource.RefreshFilter();
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// Filter predicate for the materials list: a case-insensitive substring match on Code or
        /// Name. For example, the text "bol" keeps a material with code "BOLT-10" because "bolt-10"
        /// contains "bol". An empty text is contained in every string, so it keeps all items, as
        /// does a null search bar or text.
        /// </summary>
        private bool FilterContacts(object obj)
        {
            try
            {
                if (searchBar != null && searchBar.Text != null)
                {
                    // The catch below handles three cases: an item that is not a Material, a
                    // Material with a null Code, and one whose Code does not match and whose Name
                    // is null. In each case the item is hidden by returning false and the error is
                    // reported.
                    var test = obj as Material;

                    // Name is only checked when Code does not match, because || short-circuits.
                    if (test.Code.ToLower()
                        .Contains(searchBar.Text.ToLower()) ||
                        test.Name.ToLower()
                        .Contains(searchBar.Text.ToLower()))
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
                return false;
            }
        }

        /// <summary>
        /// Tapping a material prepares the issue panel. The material's allocated quantity is copied
        /// into NewMaterialQuantity as text, using the current culture's number format.
        /// </summary>
        private void materialsListView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                var material = (Material)e.ItemData;
                ViewModel.NewMaterialQuantity = material.QuantityAllocated.ToString();
                ViewModel.SelectedMaterial = material;
                // NewMaterialQuantity and SelectedMaterial are both set before this call, so
                // MaterialSelected sees the new selection and its quantity.
                ViewModel.MaterialSelected();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// Handler for the ISSUE button built in IssueComponentTemplate. That button is enabled
        /// only while SelectedMaterial.CanIssue is true.
        /// </summary>
        private void IssueMaterial_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.IssueWorksOrderLine();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }
        private async void AddMaterial_Clicked(object sender, EventArgs e)
        {
            try
            {
               // Opens the add-component page modally for this order, passing the order's
               // SiWorksOrderID cast to int.
               await App.PushModalAsync(new IssueAddComponent((int)ViewModel.WorkOrder.SiWorksOrderID));
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }
        /// <summary>
        /// Event to pick a bin for an finished item
        /// </summary>
        /// <param name="sender">The event trigger i.e. the button</param>
        /// <param name="e">The event args </param>
        private async void Btn_GetFinishedItemBins(object sender, EventArgs e)
        {
            try
            {
                // The bins the finished item is kept in; the one chosen is booked into.
                var bins = (ViewModel.FinishedItemBins ?? new System.Collections.Generic.List<BinItem>()).Select(b => b.Name).ToArray();
                // A null FinishedItemBins is treated as an empty list, so the sheet then shows
                // only the cancel option.
                var choice = await UserDialogs.Instance.ActionSheetAsync("Select Bin", "Cancel", null, null, bins);
                // ActionSheetAsync returns the text of the option chosen, which is the cancel text
                // when the sheet is dismissed. Only a result equal to one of the bin names is
                // applied, so cancelling leaves BinName unchanged.
                if (ViewModel.FinishedItem != null && bins.Contains(choice))
                    ViewModel.FinishedItem.BinName = choice;
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// Loads the page's XAML at run time and looks up the six named elements by their x:Name.
        /// Each name here must match the XAML; LoadTemplates relies on three of them and the
        /// book-in and filter handlers on two more.
        /// </summary>
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Obbezo.Xam.SFDC.Views.WorkOrderDetail));
            popUpQuantity = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.PopupLayout.SfPopupLayout>(this, "popUpQuantity");
            popUpBookInConfirmed = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.PopupLayout.SfPopupLayout>(this, "popUpBookInConfirmed");
            operationsListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "operationsListView");
            filterText = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.SearchBar>(this, "filterText");
            materialsListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "materialsListView");
            IssuePopup = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.PopupLayout.SfPopupLayout>(this, "IssuePopup");
        }

        /// <summary>
        /// Asks the view model to show the finished item's bins. Unlike the other handlers, this
        /// one passes an empty string and false to the error handler as well as the exception.
        /// </summary>
        private async void ShowFinishedItemsClicked(object sender, EventArgs e)
        {
            try
            {
                await this.ViewModel.ShowFinishedItemBins();
            }
            catch (Exception exception)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(exception, "", false);
            }
        }



        /// <summary>
        /// Content template for the book-in confirmation popup: a centred, word-wrapped label
        /// inside a white scroll view that requests a width of 400. The label binds to
        /// BookInConfirmedText on whatever binding context the popup's content receives.
        /// </summary>
        private DataTemplate CreateBookInConfirmedTemplate()
        {
            return new DataTemplate(() =>
            {
                // FindStyle returns null for a missing key, which leaves the label with default
                // styling instead of failing.
                var messageLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = FindStyle("LabelGreyMediumFieldStyle"),
                    Margin = new Thickness(5d)
                };
                messageLabel.SetBinding(Label.TextProperty, "BookInConfirmedText");

                var contentLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(30d)
                };
                contentLayout.Children.Add(messageLabel);

                return new ScrollView
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.White,
                    WidthRequest = 400d,
                    Content = contentLayout
                };
            });
        }

        /// <summary>
        /// Looks up a style by key in the page's resources first, then in the application's. It
        /// never throws: a missing key, a missing Application.Current, or a value that is not a
        /// Style all give null.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;

            return null;
        }

        private sealed partial class em {

            /// <summary>
            /// Builds one operation card each time the operations list creates an item view. Every
            /// card gets fresh views, but all cards share this em instance and its root. Names such
            /// as SequenceNo, ID, DueDate and the colour and percentage properties bind against the
            /// item itself.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Frame frame = new global::Xamarin.Forms.Frame();
                frame.CornerRadius = 4F;
                frame.Padding = new global::Xamarin.Forms.Thickness(0D);
                frame.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "OperationTypeBG");
                frame.SetBinding(global::Xamarin.Forms.Frame.OutlineColorProperty, "OperationTypeBorderColour");
                frame.HasShadow = false;
                global::Xamarin.Forms.TapGestureRecognizer tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
                // A tap anywhere on the card goes to the page's FrameSelected, which reads the
                // Operation from this frame's binding context.
                tapGestureRecognizer.Tapped += new global::System.EventHandler(this.root.FrameSelected);
                frame.GestureRecognizers.Add(tapGestureRecognizer);

                // Card margin by platform and device: phones get 2 and tablets get 5 in every
                // entry. Only the WinPhone entry also sets a desktop value, of 5.
                global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness> onIdiom = new global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness>();
                onIdiom.Phone = new global::Xamarin.Forms.Thickness(2D);
                onIdiom.Tablet = new global::Xamarin.Forms.Thickness(5D);
                onIdiom.Desktop = new global::Xamarin.Forms.Thickness(5D);
                global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness> onIdiom1 = new global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness>();
                onIdiom1.Phone = new global::Xamarin.Forms.Thickness(2D);
                onIdiom1.Tablet = new global::Xamarin.Forms.Thickness(5D);
                global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness> onIdiom2 = new global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness>();
                onIdiom2.Phone = new global::Xamarin.Forms.Thickness(2D);
                onIdiom2.Tablet = new global::Xamarin.Forms.Thickness(5D);
                global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.Thickness> onPlatform = new global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.Thickness>();
                onPlatform.WinPhone = onIdiom;
                onPlatform.Android = onIdiom1;
                onPlatform.iOS = onIdiom2;
                frame.Margin = onPlatform;

                // Card grid: rows of 30, 25 and the remaining height; columns of 30, the remaining
                // width and 100. Row 0 holds the status badge, ID and due date, row 1 the
                // operation details, and row 2 the two progress bars.
                global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
                grid.Padding = new global::Xamarin.Forms.Thickness(0D);
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(30D) });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(25D) });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Star });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(30D) });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(100D) });

                // Status badge in the top-left 30 by 30 cell, coloured by OperationStatusBG. The
                // sequence label added next shares this cell and, being added later, is drawn on
                // top of it.
                global::Xamarin.Forms.BoxView boxView = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.Grid.SetRow(boxView, 0);
                global::Xamarin.Forms.Grid.SetColumn(boxView, 0);
                global::Xamarin.Forms.Grid.SetRowSpan(boxView, 1);
                boxView.CornerRadius = new global::Xamarin.Forms.CornerRadius(4D);
                boxView.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "OperationStatusBG");
                boxView.Margin = new global::Xamarin.Forms.Thickness(1D, 1D, 0D, 1D);
                grid.Children.Add(boxView);

                global::Xamarin.Forms.Label label = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label, 0);
                global::Xamarin.Forms.Grid.SetColumn(label, 0);
                label.SetBinding(global::Xamarin.Forms.Label.TextProperty, "SequenceNo");
                // These styles come from this class's FindStyle, which throws for a missing key.
                // Each key used in the card must therefore exist in the list's, the page's or the
                // application's resources.
                label.Style = this.FindStyle("LabelWhiteMediumFieldStyle");
                label.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                grid.Children.Add(label);

                global::Xamarin.Forms.Label label1 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label1, 0);
                global::Xamarin.Forms.Grid.SetColumn(label1, 1);
                label1.SetBinding(global::Xamarin.Forms.Label.TextProperty, "ID");
                label1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label1.Margin = new global::Xamarin.Forms.Thickness(10D, 5D, 0D, 0D);
                // Long IDs are cut off with an ellipsis at the end, so the due date column keeps
                // its 100 width.
                label1.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                label1.Style = this.FindStyle("LabelFieldValueStyle");
                grid.Children.Add(label1);

                global::Xamarin.Forms.Label label2 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label2, 0);
                global::Xamarin.Forms.Grid.SetColumn(label2, 2);
                // Due date shown as two-digit day, two-digit month and four-digit year. Its colour
                // is bound separately, through DateBG.
                label2.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("DueDate", stringFormat: "{0:dd/MM/yyyy}"));
                label2.Margin = new global::Xamarin.Forms.Thickness(0D, 5D, 10D, 0D);
                label2.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End;
                label2.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label2.Style = this.FindStyle("LabelGreyFieldStyle");
                label2.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, "DateBG");
                grid.Children.Add(label2);

                global::Xamarin.Forms.Label label3 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label3, 1);
                global::Xamarin.Forms.Grid.SetColumn(label3, 0);
                // Spans all three columns, so the details use the full card width before being
                // truncated.
                global::Xamarin.Forms.Grid.SetColumnSpan(label3, 3);
                label3.SetBinding(global::Xamarin.Forms.Label.TextProperty, "OperationDetails");
                label3.Margin = new global::Xamarin.Forms.Thickness(10D, 0D, 10D, 0D);
                label3.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label3.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label3.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                label3.Style = this.FindStyle("LabelGreyFieldStyle");
                grid.Children.Add(label3);

                // Row 2 holds one horizontal row with two halves, operations and hours. Both
                // halves are FillAndExpand, so they share the spare width.
                global::Xamarin.Forms.StackLayout progressOuterLayout = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Grid.SetRow(progressOuterLayout, 2);
                global::Xamarin.Forms.Grid.SetColumn(progressOuterLayout, 0);
                global::Xamarin.Forms.Grid.SetColumnSpan(progressOuterLayout, 3);

                global::Xamarin.Forms.StackLayout progressRowLayout = new global::Xamarin.Forms.StackLayout();
                progressRowLayout.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;
                progressRowLayout.Margin = new global::Xamarin.Forms.Thickness(10D, 0D, 10D, 10D);

                global::Xamarin.Forms.StackLayout operationsLayout = new global::Xamarin.Forms.StackLayout();
                operationsLayout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;

                global::Xamarin.Forms.Label label4 = new global::Xamarin.Forms.Label();
                label4.SetBinding(global::Xamarin.Forms.Label.TextProperty, "OperationsCompletedCount");
                label4.Margin = new global::Xamarin.Forms.Thickness(0D);
                label4.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label4.VerticalOptions = global::Xamarin.Forms.LayoutOptions.End;
                label4.Style = this.FindStyle("LabelFieldValueStyle");
                operationsLayout.Children.Add(label4);

                global::Xamarin.Forms.Grid operationsGrid = new global::Xamarin.Forms.Grid();

                // The bar and the percentage label below share one grid cell, so the label is
                // drawn over the 25-high bar. OperationsCompletePercent drives both: a value of 40
                // sets the bar's progress to 40 and shows the text "40%".
                global::Syncfusion.XForms.ProgressBar.SfLinearProgressBar sfLinearProgressBar = new global::Syncfusion.XForms.ProgressBar.SfLinearProgressBar();
                global::Xamarin.Forms.Grid.SetRow(sfLinearProgressBar, 0);
                global::Xamarin.Forms.Grid.SetColumn(sfLinearProgressBar, 0);
                sfLinearProgressBar.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                sfLinearProgressBar.Margin = new global::Xamarin.Forms.Thickness(0D);
                sfLinearProgressBar.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.ProgressProperty, "OperationsCompletePercent");
                sfLinearProgressBar.TrackHeight = 25D;
                sfLinearProgressBar.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.ProgressColorProperty, "QuantityPercentageBG");
                sfLinearProgressBar.CornerRadius = 12D;
                sfLinearProgressBar.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.TrackColorProperty, "TrackColourBG");
                operationsGrid.Children.Add(sfLinearProgressBar);

                global::Xamarin.Forms.Label label5 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label5, 0);
                global::Xamarin.Forms.Grid.SetColumn(label5, 0);
                label5.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label5.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label5.Margin = new global::Xamarin.Forms.Thickness(0D);
                label5.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                label5.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("OperationsCompletePercent", stringFormat: "{0}%"));
                label5.Style = this.FindStyle("LabelFieldValueStyle");
                operationsGrid.Children.Add(label5);

                operationsLayout.Children.Add(operationsGrid);
                progressRowLayout.Children.Add(operationsLayout);

                global::Xamarin.Forms.StackLayout hoursLayout = new global::Xamarin.Forms.StackLayout();
                hoursLayout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;

                global::Xamarin.Forms.Label label6 = new global::Xamarin.Forms.Label();
                label6.SetBinding(global::Xamarin.Forms.Label.TextProperty, "HoursCompletedCount");
                label6.Margin = new global::Xamarin.Forms.Thickness(0D);
                label6.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label6.VerticalOptions = global::Xamarin.Forms.LayoutOptions.End;
                label6.Style = this.FindStyle("LabelFieldValueStyle");
                hoursLayout.Children.Add(label6);

                global::Xamarin.Forms.Grid hoursGrid = new global::Xamarin.Forms.Grid();

                // Same layout as the operations bar, driven by HoursPercent and coloured by
                // HoursPercentBG. Both bars take their unfilled track colour from TrackColourBG.
                global::Syncfusion.XForms.ProgressBar.SfLinearProgressBar sfLinearProgressBar1 = new global::Syncfusion.XForms.ProgressBar.SfLinearProgressBar();
                global::Xamarin.Forms.Grid.SetRow(sfLinearProgressBar1, 0);
                global::Xamarin.Forms.Grid.SetColumn(sfLinearProgressBar1, 0);
                sfLinearProgressBar1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                sfLinearProgressBar1.Margin = new global::Xamarin.Forms.Thickness(0D);
                sfLinearProgressBar1.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.ProgressProperty, "HoursPercent");
                sfLinearProgressBar1.TrackHeight = 25D;
                sfLinearProgressBar1.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.ProgressColorProperty, "HoursPercentBG");
                sfLinearProgressBar1.CornerRadius = 12D;
                sfLinearProgressBar1.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.TrackColorProperty, "TrackColourBG");
                hoursGrid.Children.Add(sfLinearProgressBar1);

                global::Xamarin.Forms.Label label7 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label7, 0);
                global::Xamarin.Forms.Grid.SetColumn(label7, 0);
                label7.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label7.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label7.Margin = new global::Xamarin.Forms.Thickness(0D);
                label7.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                label7.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("HoursPercent", stringFormat: "{0}%"));
                label7.Style = this.FindStyle("LabelFieldValueStyle");
                hoursGrid.Children.Add(label7);

                hoursLayout.Children.Add(hoursGrid);
                progressRowLayout.Children.Add(hoursLayout);
                progressOuterLayout.Children.Add(progressRowLayout);
                grid.Children.Add(progressOuterLayout);
                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Resolves a style for the card by searching parentValues in order, then the
            /// application. LoadTemplates sets parentValues to the operations list followed by the
            /// page, so a key in the list's resources overrides the page's.
            /// </summary>
            private global::Xamarin.Forms.Style FindStyle(string key) {
                object value;
                foreach (object parent in this.parentValues) {
                    global::Xamarin.Forms.VisualElement provider = parent as global::Xamarin.Forms.VisualElement;
                    // A parent that is not a visual element, or has no resources, is skipped.
                    if (provider != null && provider.Resources != null && provider.Resources.TryGetValue(key, out value)) {
                        // A value under the key that is not a Style makes this cast throw.
                        return (global::Xamarin.Forms.Style)value;
                    }
                }
                global::Xamarin.Forms.Application application = global::Xamarin.Forms.Application.Current;
                if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out value)) {
                    return (global::Xamarin.Forms.Style)value;
                }
                // Unlike the page's FindStyle, a missing key here stops the card from being built.
                throw new global::System.Collections.Generic.KeyNotFoundException("StaticResource not found for key " + key);
            }
        }







    private sealed partial class IssueComponentTemplate
    {
      /// <summary>
      /// Builds the issue panel shown in IssuePopup. It has a title, a divider, the material's code
      /// and name, read-only original and allocated quantities, an expandable list of allocated
      /// bins and the ISSUE button. Every binding path starts at SelectedMaterial, which the
      /// item-tap handler sets on the view model before the panel is used.
      /// </summary>
      internal object LoadDataTemplate()
      {
        var scrollView = new ScrollView
        {
          HorizontalOptions = LayoutOptions.StartAndExpand,
          BackgroundColor = Color.White
        };

        var layout = new StackLayout
        {
          BackgroundColor = Color.White,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalOptions = LayoutOptions.FillAndExpand,
          Margin = new Thickness(0),
          WidthRequest = 250
        };

        // FindResource returns an object, so each use is cast at the call site; a resource of
        // another type throws InvalidCastException.
        layout.Children.Add(new Label
        {
          Text = "Issue Component Line",
          HorizontalTextAlignment = TextAlignment.Center,
          Style = (Style)FindResource("LabelGreyFieldStyle"),
          Margin = new Thickness(0, 5, 0, 0)
        });

        layout.Children.Add(new BoxView
        {
          BackgroundColor = (Color)FindResource("ObbezoGrey"),
          HeightRequest = 1
        });

        var codeLabel = new Label();
        codeLabel.SetBinding(Label.TextProperty, "SelectedMaterial.Code");
        codeLabel.HorizontalTextAlignment = TextAlignment.Center;
        codeLabel.Style = (Style)FindResource("LabelGreenTitleStyle");
        codeLabel.Margin = new Thickness(0, 5, 0, 0);
        layout.Children.Add(codeLabel);

        var nameLabel = new Label();
        nameLabel.SetBinding(Label.TextProperty, "SelectedMaterial.Name");
        nameLabel.HorizontalTextAlignment = TextAlignment.Center;
        nameLabel.Style = (Style)FindResource("LabelGreyMediumFieldStyle");
        nameLabel.Margin = new Thickness(0, 5, 0, 0);
        layout.Children.Add(nameLabel);

        // The text input layout is used only for its filled container and hint. Its input view is
        // a Label, so the quantity is shown, not edited.
        var originalQtyLayout = new SfTextInputLayout
        {
          Hint = "Original Qty",
          Margin = new Thickness(0),
          ContainerType = ContainerType.Filled,
          ReserveSpaceForAssistiveLabels = false,
          WidthRequest = 250,
          HorizontalOptions = LayoutOptions.Center
        };
        var originalQtyLabel = new Label();
        // The 0.00 format gives two decimals: 3 shows as 3.00 and 2.456 as 2.46.
        originalQtyLabel.SetBinding(Label.TextProperty, "SelectedMaterial.OriginalQuantity", stringFormat: "{0:0.00}");
        originalQtyLabel.Margin = new Thickness(0);
        originalQtyLabel.HeightRequest = 40;
        originalQtyLabel.Style = (Style)FindResource("LabelGreyFieldStyle");
        // SetDynamicResource keeps the font size linked to the FontMedium resource, so a later
        // change to that resource is applied. The styles and colours, by contrast, are looked up
        // once, when the panel is built.
        originalQtyLabel.SetDynamicResource(Label.FontSizeProperty, "FontMedium");
        originalQtyLayout.InputView = originalQtyLabel;
        layout.Children.Add(originalQtyLayout);

        var allocatedQtyLayout = new SfTextInputLayout
        {
          Hint = "Allocated Qty",
          Margin = new Thickness(0),
          ContainerType = ContainerType.Filled,
          ReserveSpaceForAssistiveLabels = false,
          WidthRequest = 250,
          HorizontalOptions = LayoutOptions.Center
        };
        var allocatedQtyLabel = new Label();
        allocatedQtyLabel.SetBinding(Label.TextProperty, "SelectedMaterial.QuantityAllocated", stringFormat: "{0:0.00}");
        allocatedQtyLabel.Margin = new Thickness(0);
        allocatedQtyLabel.HeightRequest = 40;
        allocatedQtyLabel.Style = (Style)FindResource("LabelGreyFieldStyle");
        allocatedQtyLabel.SetDynamicResource(Label.FontSizeProperty, "FontMedium");
        allocatedQtyLayout.InputView = allocatedQtyLabel;
        layout.Children.Add(allocatedQtyLayout);

        var accordion = new SfAccordion
        {
          ExpandMode = Syncfusion.XForms.Accordion.ExpandMode.Multiple
        };

        var accordionItem = new AccordionItem();
        accordionItem.Header = new Label
        {
          Text = "  Allocated Bins",
          HorizontalTextAlignment = TextAlignment.Center,
          Style = (Style)FindResource("LabelGreenTitleStyle"),
          Margin = new Thickness(0, 5, 0, 0)
        };

        var absoluteLayout = new AbsoluteLayout
        {
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalOptions = LayoutOptions.FillAndExpand,
          BackgroundColor = Color.White
        };

        var listHolder = new StackLayout
        {
          Margin = new Thickness(0),
          Padding = new Thickness(0),
          BackgroundColor = Color.Transparent
        };
        // All flags are proportional and the bounds are (0, 0, 1, 1), so the list holder fills the
        // whole absolute layout.
        AbsoluteLayout.SetLayoutFlags(listHolder, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(listHolder, new Rectangle(0, 0, 1, 1));

        var allocateToBinList = new SfListView
        {
          StyleId = "allocateToBinList"
        };
        // Lists the selected material's AllocatedBinItems, one row of height 80 per bin.
        allocateToBinList.SetBinding(SfListView.ItemsSourceProperty, "SelectedMaterial.AllocatedBinItems");
        allocateToBinList.ItemSize = 80;
        allocateToBinList.MinimumHeightRequest = 10;
        var binTemplate = new AllocatedBinTemplate();
        // root must be set before the list asks for its first row, because AllocatedBinTemplate
        // reads the page's resources through it.
        binTemplate.root = root;
        allocateToBinList.ItemTemplate = new DataTemplate(binTemplate.LoadDataTemplate);
        listHolder.Children.Add(allocateToBinList);

        absoluteLayout.Children.Add(listHolder);
        accordionItem.Content = absoluteLayout;
        accordion.Items.Add(accordionItem);
        layout.Children.Add(accordion);

        var issueButton = new SfButton
        {
          Text = "ISSUE"
        };
        // The button calls the page's IssueMaterial_Clicked directly, and it is enabled only while
        // SelectedMaterial.CanIssue is true.
        issueButton.Clicked += root.IssueMaterial_Clicked;
        issueButton.HorizontalOptions = LayoutOptions.Center;
        issueButton.HeightRequest = 55;
        issueButton.VerticalOptions = LayoutOptions.End;
        issueButton.WidthRequest = 250;
        issueButton.FontFamily = (string)FindResource("RobotoFontBold");
        issueButton.BackgroundColor = (Color)FindResource("ObbezoLightGrey");
        issueButton.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
        issueButton.TextColor = (Color)FindResource("ObbezoGreen");
        issueButton.BorderColor = (Color)FindResource("ObbezoGrey");
        issueButton.BorderWidth = 2;
        issueButton.FontAttributes = FontAttributes.Bold;
        issueButton.CornerRadius = new Thickness(8);
        issueButton.Margin = new Thickness(0, 15, 0, 5);
        issueButton.Padding = new Thickness(0);
        issueButton.SetBinding(VisualElement.IsEnabledProperty, "SelectedMaterial.CanIssue");
        layout.Children.Add(issueButton);

        scrollView.Content = layout;
        return scrollView;
      }

      /// <summary>
      /// Checks the page's own resources first, then indexes the application's. Unlike the page's
      /// FindStyle, a key missing from both throws rather than returning null.
      /// </summary>
      private object FindResource(string key)
      {
        if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
          return value;
        return Application.Current.Resources[key];
      }
    }

        private sealed partial class em
        {
            /// <summary>
            /// Elements whose resources FindStyle searches, in order, before the application's.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// The page whose FrameSelected handler each card's tap gesture calls.
            /// </summary>
            internal WorkOrderDetail root;
        }

        private sealed partial class IssueComponentTemplate
        {
            /// <summary>
            /// The page whose resources FindResource searches first and whose IssueMaterial_Clicked
            /// the ISSUE button calls. It is also passed on as the root of each
            /// AllocatedBinTemplate.
            /// </summary>
            internal WorkOrderDetail root;
        }

        /// <summary>
        /// Row of a material's allocated bins: warehouse, bin and allocated quantity, from the
        /// BinItemTemplate of WorkOrderDetail.xaml.
        /// </summary>
        private sealed class AllocatedBinTemplate
        {
            /// <summary>
            /// Page that holds the BinItemTemplate resource; it is set before this template is
            /// given to the bins list.
            /// </summary>
            internal WorkOrderDetail root;

            internal object LoadDataTemplate()
            {
                // Indexes the page's own resources only, so BinItemTemplate must be defined on the
                // page. CreateContent builds a new row on each call.
                return ((DataTemplate)root.Resources["BinItemTemplate"]).CreateContent();
            }
        }

        /// <summary>
        /// Templates built in code: the operation cards, the book-in confirmation and the issue
        /// panel of the selected material.
        /// </summary>
        private void LoadTemplates()
        {
            // Cards look up styles in the list's resources before the page's, and one em instance
            // serves every card.
            operationsListView.ItemTemplate = new DataTemplate(new em { root = this, parentValues = new object[] { operationsListView, this } }.LoadDataTemplate);
            popUpBookInConfirmed.PopupView.ContentTemplate = CreateBookInConfirmedTemplate();
            // The issue panel template keeps a reference to this page for its resources, its bin
            // rows and its ISSUE button.
            IssuePopup.PopupView.ContentTemplate = new DataTemplate(new IssueComponentTemplate { root = this }.LoadDataTemplate);
        }
    }

}
