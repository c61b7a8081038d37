/*
 * Builds, in code, a page where operations are collected by barcode into the view model's ScanList
 * and then started as one batch. The constructor builds the layout and then runs Setup. Scans come
 * in through HandleScan or through the camera tile, which asks the view model to scan. Start hands
 * the batch to StartOperations, and Clear empties the list and two App-wide collections. Every
 * layer sits in one AbsoluteLayout and is shown or hidden only by bindings to view-model flags,
 * and each list card is built by the nested dd class.
 */
using FormsToolkit;
using Plugin.Media;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Core.Converters;
using System.Linq;
using Syncfusion.SfPicker.XForms;
using Xamarin.Essentials;
using Plugin.Media.Abstractions;
using Obbezo.Xam.SFDC.Models;
using Syncfusion.XForms.ProgressBar;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiStart : Controls.ViewPage<MultiStartVM>, Classses.IScanHandler
    {
        public MultiStart()
        {
            InitializeComponent();
            // BuildLayout ends by assigning Content, so it replaces whatever page content existed
            // before this call.
            BuildLayout();
            // Setup is async void and is not awaited, so the constructor returns before the media
            // plugin has finished initializing, and any exception from it is not returned here.
            Setup();
        }

        public async void Setup()
        {
            // On Windows the camera check is skipped, so IsCameraAvailable keeps whatever value
            // the view model starts with, and the scan tile's visibility follows that value.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // The plugin must be initialized before its availability flags are read.
                await CrossMedia.Current.Initialize();

                // Either flag is enough: a device that reports no camera but does support taking
                // photos still gets the scan tile.
                if (CrossMedia.Current.IsCameraAvailable ||
                    CrossMedia.Current.IsTakePhotoSupported)
                {
                    // This method only ever sets the flag to true and never hides the tile again.
                    ViewModel.IsCameraAvailable = true;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so it does not pop the
            // page. The close tile is the exit this layout offers, and it is visible only while
            // ExtMultiStart is true.
            return true;
        }

        public Task HandleScan(Models.Infrastructure.Barcode barcode)
        {
            // Only the barcode's Value string is passed on, and the view model's task is returned
            // so the scanning caller can await the add.
            return ViewModel.AddOperation(barcode.Value);
        }

        private async void Start_Tapped(object sender, EventArgs e)
        {
            // Hiding the buttons first takes Start and Clear out of view while the start request
            // runs, so the batch cannot be tapped again mid-run.
            ViewModel.ShowButtons = false;
            // This is an async void handler, so a failure inside StartOperations is not reported
            // back to the button.
            await ViewModel.StartOperations();
        }

        private void Reset_Tapped(object sender, EventArgs e)
        {
            // The bound list is cleared, and through the ItemsSource binding the cards, along with
            // the two App-level collections, so the batch is forgotten everywhere this page stores
            // it.
            ViewModel.ScanList.Clear();
            App.ExtMultiStartList.Clear();
            App.ExtMultiStartOpIds.Clear();
            // This restores the initial look: no Start or Clear buttons, and the "- Scan
            // operations -" prompt shown again.
            ViewModel.ShowButtons = false;
            ViewModel.ScanImageActive = true;
        }

        private void CameraCommand(object sender, EventArgs e)
        {
            // The tap only forwards to the view model, which decides how the scan is performed.
            ViewModel.ScanCommand();
        }

        private void BuildLayout()
        {
            // Local helper that reads the application-level dictionary by key and casts to T. A
            // value of another type throws InvalidCastException, so each key used below must hold
            // the type requested (Style, Color, double or string).
            T StaticResource<T>(string key) => (T)Application.Current.Resources[key];

            var booleanInverter = new BooleanInverter();
            // A new dictionary replaces the page's Resources. The converter is registered under
            // "BooleanInverter" so that FindResource, which searches the page after the list view,
            // can resolve that key.
            Resources = new ResourceDictionary();
            Resources.Add("BooleanInverter", booleanInverter);
            Title = "Multi Start/Stop";
            Padding = new Thickness(0);

            // Root container: every layer is added with AbsoluteLayoutFlags.All and bounds
            // (0,0,1,1), so each one fills the page, and later children draw over earlier ones.
            // Add order therefore sets stacking, with the busy layer on top.
            var AbsoluteLayout1 = new AbsoluteLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
            };

            var deliveryLayout = new StackLayout()
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
            };
            // With All flags the rectangle is proportional: 0,0 is the top-left corner, and 1,1 is
            // full width and full height.
            AbsoluteLayout.SetLayoutFlags(deliveryLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(deliveryLayout, new Rectangle(0, 0, 1, 1));
            // The inverted binding shows this layer only while IsBusy is false. It is the opposite
            // of detailBusyLayout, so the list and the busy indicator are not shown together.
            deliveryLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: booleanInverter));

            var deliveryStack = new StackLayout()
            {
                Margin = new Thickness(0, 5, 0, 5),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
            };
            // These attached values take effect only when the parent is an AbsoluteLayout.
            // deliveryStack is placed inside a StackLayout, which positions it by its own rules.
            AbsoluteLayout.SetLayoutFlags(deliveryStack, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(deliveryStack, new Rectangle(0, 0, 1, 1));
            // Start and Clear appear only while the view model sets ShowButtons.
            deliveryStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowButtons"));

            // One 50-unit row split into two equal star columns: Clear goes in column 0 and Start
            // in column 1.
            var deliveryButtons = new Grid()
            {
                ColumnDefinitions = { new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) } },
                RowDefinitions = { new RowDefinition() { Height = new GridLength(50) } },
            };

            //button Clear
            var clearButton = new Button()
            {
                Text = "Clear",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 8,
                Style = StaticResource<Style>("ButtonGrayButtonStyle"),
            };
            Grid.SetRow(clearButton, 0);
            Grid.SetColumn(clearButton, 0);
            clearButton.Clicked += Reset_Tapped;
            deliveryButtons.Children.Add(clearButton);

            //button Start
            var startButton = new Button()
            {
                Text = "Start",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 8,
                Style = StaticResource<Style>("ButtonGreenButtonStyle"),
            };
            Grid.SetRow(startButton, 0);
            Grid.SetColumn(startButton, 1);
            startButton.Clicked += Start_Tapped;
            deliveryButtons.Children.Add(startButton);

            deliveryStack.Children.Add(deliveryButtons);
            deliveryLayout.Children.Add(deliveryStack);

            // Cards per row is 1 on phones and 2 on tablets (and on Windows desktop). The
            // OnPlatform/OnIdiom pair converts implicitly to int on assignment and picks the value
            // for the running platform and idiom.
            var spanCount = new OnPlatform<int>()
            {
                WinPhone = new OnIdiom<int>() { Phone = 1, Tablet = 2, Desktop = 2 },
                Android = new OnIdiom<int>() { Phone = 1, Tablet = 2 },
                iOS = new OnIdiom<int>() { Phone = 1, Tablet = 2 },
            };

            var operationLayout = new Syncfusion.ListView.XForms.GridLayout();
            operationLayout.SpanCount = spanCount;

            // The field is assigned here, before any card exists. LoadOperationTemplate reads it
            // later, when the list creates item views, as the first scope for resource lookups.
            // DynamicHeight lets each row take its card's height: 147 units of grid rows
            // (27+25+25+25+45) plus the frame margin.
            operationsListView = new Syncfusion.ListView.XForms.SfListView()
            {
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LayoutManager = operationLayout,
                ItemTemplate = new DataTemplate(LoadOperationTemplate),
                StyleId = "operationsListView",
            };
            // Cards follow ScanList through this binding, which is why AddOperation and
            // Reset_Tapped change what is listed.
            operationsListView.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, new Binding("ScanList"));

            deliveryLayout.Children.Add(operationsListView);
            AbsoluteLayout1.Children.Add(deliveryLayout);

            // Confirmation popup: with the header and footer switched off, only the 250x100 body
            // from LoadConfirmTemplate is shown.
            var popupConfirmView = new Syncfusion.XForms.PopupLayout.PopupView()
            {
                AcceptButtonText = "Close",
                ShowCloseButton = false,
                ShowHeader = false,
                ShowFooter = false,
                BackgroundColor = Color.White,
                HeightRequest = 100,
                WidthRequest = 250,
                HorizontalOptions = LayoutOptions.Center,
                AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.None,
                HeaderTitle = "Succesfully Started",
                PopupStyle = new Syncfusion.XForms.PopupLayout.PopupStyle
                {
                    HeaderBackgroundColor = StaticResource<Color>("ObbezoDarkGrey"),
                    HeaderFontAttribute = FontAttributes.Bold,
                    HeaderTextAlignment = TextAlignment.Center,
                    HeaderTextColor = Color.White,
                },
                ContentTemplate = new DataTemplate(LoadConfirmTemplate),
            };

            popupConfirm = new Syncfusion.XForms.PopupLayout.SfPopupLayout()
            {
                BackgroundColor = Color.White,
                PopupView = popupConfirmView,
                StyleId = "popupConfirm"
            };
            // Opening and closing are driven by PopupSuccess, not by calls on the popup object.
            popupConfirm.SetBinding(Syncfusion.XForms.PopupLayout.SfPopupLayout.IsOpenProperty, new Binding("PopupSuccess"));
            AbsoluteLayout1.Children.Add(popupConfirm);

            // The failure popup keeps its header, labelled with the dim grey style, and uses
            // "Close" as its accept text. Its 250-high body comes from LoadFailedTemplate.
            var popupFailView = new Syncfusion.XForms.PopupLayout.PopupView()
            {
                AcceptButtonText = "Close",
                ShowHeader = true,
                BackgroundColor = Color.White,
                HeightRequest = 250,
                AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.None,
                HeaderTitle = "Operations Fails",
                PopupStyle = new Syncfusion.XForms.PopupLayout.PopupStyle
                {
                    HeaderBackgroundColor = Color.DimGray,
                    HeaderFontAttribute = FontAttributes.Bold,
                    HeaderTextAlignment = TextAlignment.Center,
                    HeaderTextColor = Color.White,
                },
                ContentTemplate = new DataTemplate(LoadFailedTemplate),
            };

            popupFailed = new Syncfusion.XForms.PopupLayout.SfPopupLayout()
            {
                BackgroundColor = Color.White,
                PopupView = popupFailView,
                StyleId = "popupFailed"
            };
            // PopupFailed drives this popup the same way. Both popups are added after the list
            // layer, so they draw above it.
            popupFailed.SetBinding(Syncfusion.XForms.PopupLayout.SfPopupLayout.IsOpenProperty, new Binding("PopupFailed"));
            AbsoluteLayout1.Children.Add(popupFailed);

            var labelLayout = new StackLayout()
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                IsEnabled = false,
            };
            AbsoluteLayout.SetLayoutFlags(labelLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(labelLayout, new Rectangle(0, 0, 1, 1));
            // The scan prompt shows while ScanImageActive is true, which Reset_Tapped sets again
            // after a clear.
            labelLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ScanImageActive"));
            labelLayout.Children.Add(new Label
            {
                Text = "- Scan operations -",
                Style = StaticResource<Style>("LabelGreenTitleStyle"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 60,
            });
            AbsoluteLayout1.Children.Add(labelLayout);

            // Layer holding the close and scan tiles. Each tile is an 80x80 frame aligned right by
            // HorizontalOptions End.
            var btnLayout = new StackLayout()
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.End,
            };
            AbsoluteLayout.SetLayoutFlags(btnLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(btnLayout, new Rectangle(0, 0, 1, 1));

            //Close
            var closeFrame = new Frame
            {
                CornerRadius = 8,
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                OutlineColor = StaticResource<Color>("ObbezoGrey"),
                BackgroundColor = Color.White,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 80,
                HeightRequest = 80,
                IsEnabled = true,
            };
            // The close tile shows only while ExtMultiStart is true. Its tap runs the view model's
            // CloseModalMultiStart command through the binding, not through a page handler.
            closeFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExtMultiStart"));
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseModalMultiStart"));
            closeFrame.GestureRecognizers.Add(closeTap);

            var labelCloseIcon = new Label
            {
                Text = StaticResource<string>("CloseCircle"),
                TextColor = StaticResource<Color>("ObbezoGrey"),
                FontSize = StaticResource<double>("Font50"),
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            // The font family is a dynamic resource, so it follows later changes to
            // MaterialFontFamily. The camera label below reads that key once, as a static value.
            labelCloseIcon.SetDynamicResource(Label.FontFamilyProperty, "MaterialFontFamily");
            closeFrame.Content = labelCloseIcon;
            btnLayout.Children.Add(closeFrame);

            //Extended Scan
            var cameraFrame = new Frame
            {
                CornerRadius = 8,
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                OutlineColor = StaticResource<Color>("ObbezoGrey"),
                BackgroundColor = Color.White,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 80,
                HeightRequest = 80,
                IsEnabled = true,
            };
            // Visible once Setup has found a camera or photo support. Taps are routed to
            // CameraCommand.
            cameraFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCameraAvailable"));
            var cameraTap = new TapGestureRecognizer();
            cameraTap.Tapped += CameraCommand;
            cameraFrame.GestureRecognizers.Add(cameraTap);

            cameraFrame.Content = new Label
            {
                FontSize = StaticResource<double>("Font60"),
                Margin = new Thickness(20),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                FontFamily = StaticResource<string>("MaterialFontFamily"),
                Text = StaticResource<string>("BarcodeScan"),
                TextColor = StaticResource<Color>("ObbezoGrey"),
            };
            btnLayout.Children.Add(cameraFrame);

            AbsoluteLayout1.Children.Add(btnLayout);

            var detailBusyLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
            };
            AbsoluteLayout.SetLayoutFlags(detailBusyLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(detailBusyLayout, new Rectangle(0, 0, 1, 1));
            // Busy layer, added last so it draws over everything while IsBusy is true.
            detailBusyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

            busyindicator = new Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator()
            {
                Title = "Loading Operation...",
                AnimationType = Syncfusion.SfBusyIndicator.XForms.AnimationTypes.MovieTimer,
                Scale = 1.5,
                HeightRequest = 80,
                BackgroundColor = Color.Transparent,
                TextColor = StaticResource<Color>("ObbezoGreen"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                StyleId = "busyindicator"
            };

            detailBusyLayout.Children.Add(busyindicator);
            AbsoluteLayout1.Children.Add(detailBusyLayout);

            // Content is assigned once, after the whole tree is built.
            Content = AbsoluteLayout1;
        }

        private sealed partial class dd {

            /// <summary>
            /// Builds one card for a scanned operation: a white frame around a grid of five fixed
            /// rows (27, 25, 25, 25, 45) and three columns (a 5-unit status strip plus two equal
            /// star columns). Bindings resolve against each item's BindingContext, so the bound
            /// names must exist on the items in ScanList. Styles and colours come from
            /// FindResource, which needs parentValues set first.
            /// </summary>
            internal object LoadDataTemplate() {
                var frame = new Frame();
                var grid = new Grid();

                // Grid attached values on the frame take effect only if a Grid becomes the frame's
                // parent.
                frame.SetValue(Grid.RowProperty, 3);
                frame.SetValue(Grid.ColumnProperty, 1);
                frame.SetValue(Grid.ColumnSpanProperty, 2);
                frame.CornerRadius = 8f;
                frame.Margin = new Thickness(5, 0, 5, 2);
                frame.Padding = new Thickness(0);
                frame.BackgroundColor = Color.White;
                frame.SetValue(Frame.OutlineColorProperty, Color.Gray);
                frame.HasShadow = false;

                grid.Padding = new Thickness(0);
                // The converter turns "27" into an absolute length of 27 and "*" into one star, so
                // columns 1 and 2 split equally whatever width is left after the 5-unit strip.
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("27") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("45") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("5") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

                // A button used as a coloured strip down the left edge, spanning all five rows.
                // Its colour follows OperationStatusBG.
                var statusButton = new Button();
                statusButton.SetValue(Grid.RowProperty, 0);
                statusButton.SetValue(Grid.ColumnProperty, 0);
                statusButton.SetValue(Grid.RowSpanProperty, 5);
                statusButton.CornerRadius = 8;
                statusButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("OperationStatusBG"));
                statusButton.Margin = new Thickness(1, 2, 0, 0);
                grid.Children.Add(statusButton);

                // Added after the strip, so it draws on top of it in the same cell.
                var sequenceNoLbl = new Label();
                sequenceNoLbl.SetValue(Grid.RowProperty, 0);
                sequenceNoLbl.SetValue(Grid.ColumnProperty, 0);
                sequenceNoLbl.SetValue(Grid.RowSpanProperty, 2);
                sequenceNoLbl.SetBinding(Label.TextProperty, new Binding("SequenceNo"));
                sequenceNoLbl.Style = (Style)FindResource("LabelWhiteMediumFieldStyle");
                sequenceNoLbl.HorizontalOptions = LayoutOptions.Center;
                sequenceNoLbl.VerticalOptions = LayoutOptions.Center;
                grid.Children.Add(sequenceNoLbl);

                var operationIdLbl = new Label();
                operationIdLbl.SetValue(Grid.RowProperty, 0);
                operationIdLbl.SetValue(Grid.ColumnProperty, 1);
                operationIdLbl.SetValue(Grid.ColumnSpanProperty, 2);
                // The ID spans both value columns and truncates at the tail. The due date in
                // column 2 of the same row is added later, so it draws over the right end of the
                // ID.
                operationIdLbl.SetBinding(Label.TextProperty, new Binding("ID"));
                operationIdLbl.HorizontalOptions = LayoutOptions.Start;
                operationIdLbl.VerticalOptions = LayoutOptions.Center;
                operationIdLbl.Margin = new Thickness(10, 5, 0, 0);
                operationIdLbl.LineBreakMode = LineBreakMode.TailTruncation;
                operationIdLbl.Style = (Style)FindResource("LabelFieldValueStyle");
                grid.Children.Add(operationIdLbl);

                var dueDateLbl = new Label();
                dueDateLbl.SetValue(Grid.RowProperty, 0);
                dueDateLbl.SetValue(Grid.ColumnProperty, 2);
                // The format writes a two-digit day, then a two-digit month, then a four-digit
                // year, separated by slashes.
                dueDateLbl.SetBinding(Label.TextProperty, new Binding("DueDate", stringFormat: "{0:dd/MM/yyyy}"));
                dueDateLbl.Margin = new Thickness(0, 5, 10, 0);
                dueDateLbl.HorizontalOptions = LayoutOptions.End;
                dueDateLbl.VerticalOptions = LayoutOptions.Center;
                dueDateLbl.Style = (Style)FindResource("LabelGreyFieldStyle");
                grid.Children.Add(dueDateLbl);

                var operationDetailsLbl = new Label();
                operationDetailsLbl.SetValue(Grid.RowProperty, 1);
                operationDetailsLbl.SetValue(Grid.ColumnProperty, 1);
                operationDetailsLbl.SetValue(Grid.ColumnSpanProperty, 2);
                operationDetailsLbl.SetBinding(Label.TextProperty, new Binding("OperationDetails"));
                operationDetailsLbl.Margin = new Thickness(10, 0, 10, 0);
                operationDetailsLbl.HorizontalOptions = LayoutOptions.Start;
                operationDetailsLbl.VerticalOptions = LayoutOptions.Center;
                operationDetailsLbl.LineBreakMode = LineBreakMode.TailTruncation;
                operationDetailsLbl.Style = (Style)FindResource("LabelGreyFieldStyle");
                grid.Children.Add(operationDetailsLbl);

                var runningMachineLbl = new Label();
                runningMachineLbl.SetValue(Grid.RowProperty, 2);
                runningMachineLbl.SetValue(Grid.ColumnProperty, 1);
                runningMachineLbl.SetValue(Grid.ColumnSpanProperty, 2);
                // The stringFormat adds a prefix: a MachineReference of M1 is shown as "Running
                // Machine: M1".
                runningMachineLbl.SetBinding(Label.TextProperty, new Binding("MachineReference", stringFormat: "Running Machine: {0}"));
                runningMachineLbl.Margin = new Thickness(10, 0, 10, 0);
                runningMachineLbl.HorizontalOptions = LayoutOptions.Start;
                runningMachineLbl.VerticalOptions = LayoutOptions.Center;
                runningMachineLbl.LineBreakMode = LineBreakMode.TailTruncation;
                runningMachineLbl.Style = (Style)FindResource("LabelGreyFieldStyle");
                grid.Children.Add(runningMachineLbl);

                var operationsCompletedLbl = new Label();
                operationsCompletedLbl.SetValue(Grid.RowProperty, 3);
                operationsCompletedLbl.SetValue(Grid.ColumnProperty, 1);
                // The counts are bottom-aligned in row 3, just above the progress bars in the same
                // columns of row 4.
                operationsCompletedLbl.SetBinding(Label.TextProperty, new Binding("OperationsCompletedCount"));
                operationsCompletedLbl.Margin = new Thickness(0);
                operationsCompletedLbl.HorizontalOptions = LayoutOptions.Center;
                operationsCompletedLbl.VerticalOptions = LayoutOptions.End;
                operationsCompletedLbl.Style = (Style)FindResource("LabelFieldValueStyle");
                grid.Children.Add(operationsCompletedLbl);

                var hoursCompletedLbl = new Label();
                hoursCompletedLbl.SetValue(Grid.RowProperty, 3);
                hoursCompletedLbl.SetValue(Grid.ColumnProperty, 2);
                hoursCompletedLbl.SetBinding(Label.TextProperty, new Binding("HoursCompletedCount"));
                hoursCompletedLbl.Margin = new Thickness(0);
                hoursCompletedLbl.HorizontalOptions = LayoutOptions.Center;
                hoursCompletedLbl.VerticalOptions = LayoutOptions.End;
                hoursCompletedLbl.Style = (Style)FindResource("LabelFieldValueStyle");
                grid.Children.Add(hoursCompletedLbl);

                // The operations bar takes column 1 and the hours bar column 2. Each has a 22-unit
                // track inside the 45-unit row.
                var operationsProgressBar = new SfLinearProgressBar();
                operationsProgressBar.SetValue(Grid.RowProperty, 4);
                operationsProgressBar.SetValue(Grid.ColumnProperty, 1);
                operationsProgressBar.HorizontalOptions = LayoutOptions.Center;
                operationsProgressBar.VerticalOptions = LayoutOptions.Start;
                operationsProgressBar.Margin = new Thickness(10, 0, 15, 0);
                // Progress reads OperationsCompletePercent, and the label added later prints that
                // same value with a percent sign.
                operationsProgressBar.SetBinding(ProgressBarBase.ProgressProperty, new Binding("OperationsCompletePercent"));
                operationsProgressBar.SetValue(SfLinearProgressBar.TrackHeightProperty, 22d);
                operationsProgressBar.ProgressColor = (Color)FindResource("ObbezoBlue");
                operationsProgressBar.SetValue(SfLinearProgressBar.CornerRadiusProperty, 4d);
                grid.Children.Add(operationsProgressBar);

                var hoursProgressBar = new SfLinearProgressBar();
                hoursProgressBar.SetValue(Grid.RowProperty, 4);
                hoursProgressBar.SetValue(Grid.ColumnProperty, 2);
                hoursProgressBar.HorizontalOptions = LayoutOptions.Center;
                hoursProgressBar.VerticalOptions = LayoutOptions.Start;
                hoursProgressBar.Margin = new Thickness(15, 0, 10, 0);
                // The hours bar mirrors the operations bar, bound to HoursPercent and drawn in the
                // green colour resource.
                hoursProgressBar.SetBinding(ProgressBarBase.ProgressProperty, new Binding("HoursPercent"));
                hoursProgressBar.SetValue(SfLinearProgressBar.TrackHeightProperty, 22d);
                hoursProgressBar.ProgressColor = (Color)FindResource("ObbezoGreen");
                hoursProgressBar.SetValue(SfLinearProgressBar.CornerRadiusProperty, 4d);
                grid.Children.Add(hoursProgressBar);

                // Added after the bar, so it draws on top of it. The -2 top margin lifts the text
                // onto the track, so a value of 40 shows "40%" over the bar.
                var operationsPercentLbl = new Label();
                operationsPercentLbl.SetValue(Grid.RowProperty, 4);
                operationsPercentLbl.SetValue(Grid.ColumnProperty, 1);
                operationsPercentLbl.HorizontalOptions = LayoutOptions.Center;
                operationsPercentLbl.VerticalOptions = LayoutOptions.Start;
                operationsPercentLbl.Margin = new Thickness(0, -2, 0, 0);
                operationsPercentLbl.SetBinding(Label.TextProperty, new Binding("OperationsCompletePercent", stringFormat: "{0}%"));
                operationsPercentLbl.Style = (Style)FindResource("LabelFieldValueStyle");
                grid.Children.Add(operationsPercentLbl);

                // The same overlay for the hours column, reading HoursPercent.
                var hoursPercentLbl = new Label();
                hoursPercentLbl.SetValue(Grid.RowProperty, 4);
                hoursPercentLbl.SetValue(Grid.ColumnProperty, 2);
                hoursPercentLbl.HorizontalOptions = LayoutOptions.Center;
                hoursPercentLbl.VerticalOptions = LayoutOptions.Start;
                hoursPercentLbl.Margin = new Thickness(0, -2, 0, 0);
                hoursPercentLbl.SetBinding(Label.TextProperty, new Binding("HoursPercent", stringFormat: "{0}%"));
                hoursPercentLbl.Style = (Style)FindResource("LabelFieldValueStyle");
                grid.Children.Add(hoursPercentLbl);

                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Resolves a key the way a StaticResource would. It checks each entry of parentValues
            /// in order, skipping entries that are not VisualElements or do not hold the key, and
            /// then the application dictionary. With {operationsListView, page} as the order, a key
            /// on the list view wins over one on the page. A key found nowhere throws
            /// XamlParseException, so a missing style fails while the card is built. parentValues
            /// must be assigned first, because iterating a null array throws
            /// NullReferenceException.
            /// </summary>
            private object FindResource(string key) {
                foreach (var parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                throw new XamlParseException($"StaticResource not found for key {key}");
            }
        }

        private sealed partial class dd {
            /// <summary>
            /// Scopes searched by FindResource, nearest first. LoadOperationTemplate sets it to the
            /// list view and then the page.
            /// </summary>
            internal object[] parentValues;
        }

        /// <summary>
        /// Assigned in BuildLayout. The list view is also the first resource scope for every card.
        /// </summary>
        private Syncfusion.ListView.XForms.SfListView operationsListView;
        private Syncfusion.XForms.PopupLayout.SfPopupLayout popupConfirm;
        private Syncfusion.XForms.PopupLayout.SfPopupLayout popupFailed;
        private Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator busyindicator;

        /// <summary>
        /// One card per scanned operation; resources are looked up on the list and then the page.
        /// </summary>
        private object LoadOperationTemplate()
        {
            // A new builder is made on each call, so every card gets its own controls. The list
            // view's DataTemplate calls this whenever it needs a new item view.
            return new dd { parentValues = new object[] { operationsListView, this } }.LoadDataTemplate();
        }

        /// <summary>
        /// The "started" message, from the first popup of MultiStart.xaml.
        /// </summary>
        private object LoadConfirmTemplate()
        {
            // CreateContent builds a new view from the host popup's template on each call, so the
            // popup body is defined once and reused.
            return confirmTemplateHost.PopupView.ContentTemplate.CreateContent();
        }

        /// <summary>
        /// The "failed to start" list, from the second popup of MultiStart.xaml.
        /// </summary>
        private object LoadFailedTemplate()
        {
            // Built the same way as the confirmation body, from the second host's template.
            return failedTemplateHost.PopupView.ContentTemplate.CreateContent();
        }
    }
}
