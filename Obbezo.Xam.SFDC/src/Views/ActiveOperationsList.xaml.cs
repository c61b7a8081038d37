 /*
  * Builds a page in code that lists active operations as cards in a grid list, with a busy overlay
  * toggled by the view model's IsBusy. OnAppearing and an "OperationEnded" message both refresh
  * the list through the view model's LoadData. Tapping the inner operation frame of a card passes
  * that card's bound ActiveOperation to the view model's OperationSelected. The constructor,
  * OnAppearing, LoadData, FrameSelected and SubscribeToMessages send their exceptions to the
  * IErrorHandler resolved from the app container. Card views read styles, colours and fonts from
  * page resources first, then application resources.
  */
 using FormsToolkit;
using Autofac;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.Operations;
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Models.WorksOrders;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using System.Linq;
using Obbezo.Xam.SFDC.Core;
using Obbezo.Xam.SFDC.Core.Converters;
using Syncfusion.SfBusyIndicator.XForms;
using Microsoft.AppCenter.Analytics;
using Rg.Plugins.Popup.Extensions;
using Obbezo.Xam.SFDC.Views.Operations;
using Syncfusion.XForms.ProgressBar;
using MyOperationsPageModel = Obbezo.Xam.SFDC.ViewModels.Operations.ActiveOperationsListVM;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveOperationsList : ViewPage<ActiveOperationsListVM>
    {
        public ActiveOperationsList()
        {
            try
            {
                // InitializeComponent is the code-built layout defined below, not generated from
                // XAML, so it must run before the subscription and before any binding reads the
                // view model.
                InitializeComponent();
                SubscribeToMessages();
            }
            catch (Exception ex)
            {
                // Construction errors are reported rather than rethrown, so the page can still be
                // created, possibly with no content if the layout failed part way.
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// Being async void, the caller cannot await it or catch its exceptions, which is why the
        /// try/catch sits inside.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                await ViewModel.LoadData();
            }
            catch(Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// The list is reloaded on every appearance, not just the first, so returning to the page
        /// shows the current set of operations; base.OnAppearing runs before the load starts.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                await ViewModel.LoadData();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        private async void FrameSelected(object sender, EventArgs e)
        {
            try
            {
                // The sender is the Frame that the tap gesture is attached to in
                // CreateOperationItem, and its BindingContext is the list item; an item of another
                // type makes the cast throw, and the catch below handles it.
                var activeOperation = (ActiveOperation)((Frame)sender).BindingContext;
                await ViewModel.OperationSelected(activeOperation);
            }
            catch(Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        public void SubscribeToMessages()
        {
            try
            {
                // With string as the sender type, only "OperationEnded" messages sent with a
                // string sender reach this handler; the argument is that sender and is ignored,
                // since any such message simply reloads the list.
                MessagingCenter.Subscribe<string>(this, "OperationEnded", async (info) =>
                {
                    await ViewModel.LoadData();
                });
            }
            catch(Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
            }
        }

        /// <summary>
        /// Resources is assigned first because the content binding below reads BooleanInverter from
        /// it. Two full-size layouts are stacked in an AbsoluteLayout at bounds (0,0,1,1) with
        /// proportional flags. Content is visible when IsBusy is false, through the inverter, and
        /// the busy indicator is visible when it is true, so they swap as the view model loads. The
        /// list shows one column on phones and two on tablets, plus desktop on WinPhone. Each item
        /// is 230 high and is built by LoadDataTemplate.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "BooleanInverter", new BooleanInverter() }
            };
            Title = "Active Operations";
            Padding = new Thickness(0);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            var contentLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 0, 1, 1));
            contentLayout.SetBinding(IsVisibleProperty, new Binding("IsBusy", converter: (IValueConverter)Resources["BooleanInverter"]));

            var noOperationsLabel = new Label
            {
                Text = "No Active Operations",
                Style = (Style)Application.Current.Resources["LabelGreenTitleStyle"],
                HorizontalOptions = LayoutOptions.Center
            };
            noOperationsLabel.SetBinding(IsVisibleProperty, "NoActiveOps");
            contentLayout.Children.Add(noOperationsLabel);

            var spanCount = new OnPlatform<int>
            {
                WinPhone = new OnIdiom<int> { Phone = 1, Tablet = 2, Desktop = 2 },
                Android = new OnIdiom<int> { Phone = 1, Tablet = 2 },
                iOS = new OnIdiom<int> { Phone = 1, Tablet = 2 }
            };

            operationsListView = new SfListView
            {
                ItemSize = 230,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LayoutManager = new GridLayout { SpanCount = spanCount },
                ItemTemplate = new DataTemplate(LoadDataTemplate)
            };
            operationsListView.SetBinding(SfListView.ItemsSourceProperty, "ActivityList");
            contentLayout.Children.Add(operationsListView);

            rootLayout.Children.Add(contentLayout);

            var busyLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutFlags(busyLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(busyLayout, new Rectangle(0, 0, 1, 1));
            busyLayout.SetBinding(IsVisibleProperty, "IsBusy");

            busyindicator = new SfBusyIndicator
            {
                Title = "Loading User Activity...",
                AnimationType = AnimationTypes.MovieTimer,
                Scale = 1.5,
                BackgroundColor = Color.Transparent,
                TextColor = (Color)Application.Current.Resources["ObbezoGreen"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            busyLayout.Children.Add(busyindicator);

            rootLayout.Children.Add(busyLayout);

            Content = rootLayout;
        }

		#region Templates

		/// <summary>
		/// Page resources are checked before application resources, so a page key overrides an
		/// application key of the same name. Returns null when neither has the key; the (Color) and
		/// (double) casts in CreateOperationItem then throw, while the (string) and (Style) casts
		/// yield null.
		/// </summary>
		object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			// Checking Application.Current lets the lookup return null instead of throwing when no
			// application instance exists.
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}

		/// <summary>
		/// Every binding here uses a relative path, so it resolves against the list item that the
		/// list sets as the card's BindingContext.
		/// </summary>
		View CreateOperationItem()
		{
			// Margins are 2 on phones and 5 on tablets; Android and iOS share one OnIdiom
			// instance, and only WinPhone sets a desktop value.
			var idiomMargin = new OnIdiom<Thickness> { Phone = new Thickness(2), Tablet = new Thickness(5) };
			var itemMargin = new OnPlatform<Thickness>
			{
				WinPhone = new OnIdiom<Thickness> { Phone = new Thickness(2), Tablet = new Thickness(5), Desktop = new Thickness(5) },
				Android = idiomMargin,
				iOS = idiomMargin
			};

			var itemFrame = new Frame
			{
				CornerRadius = 8,
				Padding = new Thickness(0),
				BackgroundColor = Color.White,
				BorderColor = Color.Gray,
				HasShadow = false,
				Margin = itemMargin
			};

			// Card rows total 25+25+25+125 = 200, which leaves room within the 230 item size for
			// the outer margins.
			var itemGrid = new Grid { Padding = new Thickness(0) };
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = 125 });
			// A 5-wide first column holds the coloured side bar, and the two star columns split
			// the remaining width equally.
			itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 5 });
			itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			// The Button only draws the rounded grey bar down the card's left edge; no command or
			// click handler is attached.
			var sideBar = new Button
			{
				CornerRadius = 8,
				BackgroundColor = (Color)FindResource("ObbezoGrey"),
				Margin = new Thickness(1, 1, 0, 1)
			};
			Grid.SetRow(sideBar, 0);
			Grid.SetColumn(sideBar, 0);
			Grid.SetRowSpan(sideBar, 5);
			itemGrid.Children.Add(sideBar);

			// The header sits in row 0, column 1. Which icon shows depends on the item's
			// IsWorksOrder and IsJobCosting flags, and the works order number follows the icons.
			var headerStack = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetRow(headerStack, 0);
			Grid.SetColumn(headerStack, 1);

			var worksOrderIcon = new Label
			{
				FontSize = (double)FindResource("Font25"),
				Margin = new Thickness(0, 1, 0, 0),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				FontFamily = (string)FindResource("MaterialFontFamily"),
				Text = (string)FindResource("Cogs"),
				TextColor = (Color)FindResource("ObbezoGrey")
			};
			worksOrderIcon.SetBinding(VisualElement.IsVisibleProperty, "IsWorksOrder");
			headerStack.Children.Add(worksOrderIcon);

			var jobCostingIcon = new Label
			{
				FontSize = (double)FindResource("Font25"),
				Margin = new Thickness(0, 1, 0, 0),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				FontFamily = (string)FindResource("MaterialFontFamily"),
				Text = (string)FindResource("Coins"),
				TextColor = (Color)FindResource("ObbezoGrey")
			};
			jobCostingIcon.SetBinding(VisualElement.IsVisibleProperty, "IsJobCosting");
			headerStack.Children.Add(jobCostingIcon);

			var worksOrderNumberLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(4, 5, 0, 0),
				LineBreakMode = LineBreakMode.TailTruncation,
				Style = (Style)FindResource("LabelFieldValueStyle")
			};
			worksOrderNumberLabel.SetBinding(Label.TextProperty, "WONumber");
			headerStack.Children.Add(worksOrderNumberLabel);
			itemGrid.Children.Add(headerStack);

			var orderDueDateLabel = new Label
			{
				Margin = new Thickness(0, 5, 10, 0),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Style = (Style)FindResource("LabelGreyFieldStyle")
			};
			// Shows the due date as two-digit day, two-digit month and four-digit year, separated
			// by slashes, right-aligned in the second star column.
			orderDueDateLabel.SetBinding(Label.TextProperty, "DueDate", stringFormat: "{0:dd/MM/yyyy}");
			Grid.SetRow(orderDueDateLabel, 0);
			Grid.SetColumn(orderDueDateLabel, 2);
			itemGrid.Children.Add(orderDueDateLabel);

			var worksOrderNameLabel = new Label
			{
				Margin = new Thickness(10, 0, 10, 0),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.TailTruncation,
				Style = (Style)FindResource("LabelGreyFieldStyle")
			};
			worksOrderNameLabel.SetBinding(Label.TextProperty, "WOName");
			Grid.SetRow(worksOrderNameLabel, 1);
			Grid.SetColumn(worksOrderNameLabel, 1);
			// The name spans both star columns because it has row 1 to itself, whereas customer
			// and sales order number share row 2.
			Grid.SetColumnSpan(worksOrderNameLabel, 2);
			itemGrid.Children.Add(worksOrderNameLabel);

			var customerLabel = new Label
			{
				Margin = new Thickness(10, 0, 10, 0),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.TailTruncation,
				Style = (Style)FindResource("LabelGreyFieldStyle")
			};
			customerLabel.SetBinding(Label.TextProperty, "Customer");
			Grid.SetRow(customerLabel, 2);
			Grid.SetColumn(customerLabel, 1);
			itemGrid.Children.Add(customerLabel);

			var salesOrderLabel = new Label
			{
				Margin = new Thickness(10, 0, 10, 0),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.TailTruncation,
				Style = (Style)FindResource("LabelGreyFieldStyle")
			};
			salesOrderLabel.SetBinding(Label.TextProperty, "SalesOrderNo");
			Grid.SetRow(salesOrderLabel, 2);
			Grid.SetColumn(salesOrderLabel, 2);
			itemGrid.Children.Add(salesOrderLabel);

			var operationFrame = new Frame
			{
				CornerRadius = 4,
				Margin = new Thickness(3, 0, 8, 0),
				Padding = new Thickness(0),
				BackgroundColor = Color.White,
				BorderColor = Color.Gray,
				HasShadow = false
			};
			// The operation frame takes the 125-high row 3 across both star columns. The tap
			// gesture is attached only to this frame, so taps on the header rows do not select an
			// operation.
			Grid.SetRow(operationFrame, 3);
			Grid.SetColumn(operationFrame, 1);
			Grid.SetColumnSpan(operationFrame, 2);
			var operationTap = new TapGestureRecognizer();
			operationTap.Tapped += FrameSelected;
			operationFrame.GestureRecognizers.Add(operationTap);

			// Inner columns are a 30-wide sequence badge, a star column for the ID and a 100-wide
			// column for the due date.
			var operationGrid = new Grid { Padding = new Thickness(0) };
			operationGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
			operationGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
			operationGrid.RowDefinitions.Add(new RowDefinition { Height = 100 });
			operationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 30 });
			operationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			operationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 100 });

			// The blue box and the sequence label share cell (0,0); the label is added afterwards,
			// so it draws on top of the box.
			var sequenceBox = new BoxView
			{
				CornerRadius = new CornerRadius(4),
				BackgroundColor = (Color)FindResource("ObbezoBlue"),
				Margin = new Thickness(1, 1, 0, 1)
			};
			Grid.SetRow(sequenceBox, 0);
			Grid.SetColumn(sequenceBox, 0);
			Grid.SetRowSpan(sequenceBox, 1);
			operationGrid.Children.Add(sequenceBox);

			var sequenceLabel = new Label
			{
				Style = (Style)FindResource("LabelWhiteMediumFieldStyle"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			sequenceLabel.SetBinding(Label.TextProperty, "SequenceNo");
			Grid.SetRow(sequenceLabel, 0);
			Grid.SetColumn(sequenceLabel, 0);
			operationGrid.Children.Add(sequenceLabel);

			var operationIdLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(10, 5, 0, 0),
				LineBreakMode = LineBreakMode.TailTruncation,
				Style = (Style)FindResource("LabelFieldValueStyle")
			};
			operationIdLabel.SetBinding(Label.TextProperty, "ID");
			Grid.SetRow(operationIdLabel, 0);
			Grid.SetColumn(operationIdLabel, 1);
			operationGrid.Children.Add(operationIdLabel);

			var operationDueDateLabel = new Label
			{
				Margin = new Thickness(0, 5, 10, 0),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Style = (Style)FindResource("LabelGreyFieldStyle")
			};
			operationDueDateLabel.SetBinding(Label.TextProperty, "DueDate", stringFormat: "{0:dd/MM/yyyy}");
			// The due date's text colour comes from the item's DateBG, so the item model decides
			// how the date is highlighted.
			operationDueDateLabel.SetBinding(Label.TextColorProperty, "DateBG");
			Grid.SetRow(operationDueDateLabel, 0);
			Grid.SetColumn(operationDueDateLabel, 2);
			operationGrid.Children.Add(operationDueDateLabel);

			var operationDetailsLabel = new Label
			{
				Margin = new Thickness(10, 0, 10, 0),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.TailTruncation,
				Style = (Style)FindResource("LabelGreyFieldStyle")
			};
			operationDetailsLabel.SetBinding(Label.TextProperty, "OperationDetails");
			Grid.SetRow(operationDetailsLabel, 1);
			Grid.SetColumn(operationDetailsLabel, 0);
			// The details line spans all three columns, starting under the sequence badge.
			Grid.SetColumnSpan(operationDetailsLabel, 3);
			operationGrid.Children.Add(operationDetailsLabel);

			var progressStack = new StackLayout();
			// The quantity and hours progress bars are shown only when the item is a works order.
			progressStack.SetBinding(VisualElement.IsVisibleProperty, "IsWorksOrder");
			Grid.SetRow(progressStack, 2);
			Grid.SetColumn(progressStack, 0);
			Grid.SetColumnSpan(progressStack, 3);

			var progressRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness(10, 0, 10, 10)
			};

			// FillAndExpand on the quantity and hours stacks makes them share the horizontal row
			// equally.
			var quantityStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
			var quantityCountLabel = new Label
			{
				Margin = new Thickness(0),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Style = (Style)FindResource("LabelFieldValueStyle")
			};
			quantityCountLabel.SetBinding(Label.TextProperty, "OperationsCompletedCount");
			quantityStack.Children.Add(quantityCountLabel);

			var quantityGrid = new Grid();
			var quantityProgress = new SfLinearProgressBar
			{
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(0),
				TrackHeight = 25,
				CornerRadius = 12
			};
			// The bar length and the percent label both read OperationsCompletePercent, so they
			// always agree; the bar colour comes from QuantityPercentageBG.
			quantityProgress.SetBinding(ProgressBarBase.ProgressProperty, "OperationsCompletePercent");
			quantityProgress.SetBinding(ProgressBarBase.ProgressColorProperty, "QuantityPercentageBG");
			Grid.SetRow(quantityProgress, 0);
			Grid.SetColumn(quantityProgress, 0);
			quantityGrid.Children.Add(quantityProgress);

			var quantityPercentLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(0),
				VerticalTextAlignment = TextAlignment.Center,
				Style = (Style)FindResource("LabelFieldValueStyle")
			};
			// The label shares cell (0,0) with the bar and is added after it, so the text draws
			// over the bar; a value of 40 shows as "40%".
			quantityPercentLabel.SetBinding(Label.TextProperty, "OperationsCompletePercent", stringFormat: "{0}%");
			Grid.SetRow(quantityPercentLabel, 0);
			Grid.SetColumn(quantityPercentLabel, 0);
			quantityGrid.Children.Add(quantityPercentLabel);
			quantityStack.Children.Add(quantityGrid);
			progressRow.Children.Add(quantityStack);

			var hoursStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
			var hoursCountLabel = new Label
			{
				Margin = new Thickness(0),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Style = (Style)FindResource("LabelFieldValueStyle")
			};
			// The count label sits above its bar, mirroring the quantity column;
			// HoursCompletedCount is shown as given, with no format string.
			hoursCountLabel.SetBinding(Label.TextProperty, "HoursCompletedCount");
			hoursStack.Children.Add(hoursCountLabel);

			var hoursGrid = new Grid();
			var hoursProgress = new SfLinearProgressBar
			{
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(0),
				TrackHeight = 25,
				CornerRadius = 12
			};
			// The hours bar follows the same pattern as the quantity bar, with HoursPercent for
			// length and label text and HoursPercentBG for colour.
			hoursProgress.SetBinding(ProgressBarBase.ProgressProperty, "HoursPercent");
			hoursProgress.SetBinding(ProgressBarBase.ProgressColorProperty, "HoursPercentBG");
			Grid.SetRow(hoursProgress, 0);
			Grid.SetColumn(hoursProgress, 0);
			hoursGrid.Children.Add(hoursProgress);

			var hoursPercentLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(0),
				VerticalTextAlignment = TextAlignment.Center,
				Style = (Style)FindResource("LabelFieldValueStyle")
			};
			hoursPercentLabel.SetBinding(Label.TextProperty, "HoursPercent", stringFormat: "{0}%");
			Grid.SetRow(hoursPercentLabel, 0);
			Grid.SetColumn(hoursPercentLabel, 0);
			hoursGrid.Children.Add(hoursPercentLabel);
			hoursStack.Children.Add(hoursGrid);
			progressRow.Children.Add(hoursStack);

			progressStack.Children.Add(progressRow);
			operationGrid.Children.Add(progressStack);

			operationFrame.Content = operationGrid;
			itemGrid.Children.Add(operationFrame);

			itemFrame.Content = itemGrid;
			return itemFrame;
		}

		#endregion

        /// <summary>
        /// These fields hold the list and the busy indicator created in InitializeComponent.
        /// </summary>
        private SfListView operationsListView;
        private SfBusyIndicator busyindicator;

        /// <summary>
        /// Item template of the activity list: one card per active operation, whose operation
        /// frame routes taps to FrameSelected.
        /// </summary>
        private object LoadDataTemplate()
        {
            // A new view tree is returned on each call, so items that the list creates from this
            // template never share control instances.
            return CreateOperationItem();
        }
    }
}
