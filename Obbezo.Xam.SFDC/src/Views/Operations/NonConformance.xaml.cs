using Obbezo.API.Sage200.WebAPI.Models.TCM;
using Obbezo.Xam.SFDC.Models;
using System;
using Obbezo.Xam.SFDC.Models.Objects;
using Syncfusion.XForms.ComboBox;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;

using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Core.Converters;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using FormsToolkit;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Obbezo.Xam.SFDC.Views.Operations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NonConformance : ViewPage<NonCoformanceVM>
    {
        public NonConformance(WorkOrder workOrder, Operation operation, NCAttributeList ncType)
        {
            // The XAML must load before the view model properties are set, so bindings see the
            // work order, operation and NC type.
            InitializeComponent();
            ViewModel.WorkOrder = workOrder;
            ViewModel.Operation = operation;
            ViewModel.SelectedNCType = ncType;
        }

        async void Cancel_Clicked(object sender, EventArgs e)
        {
            await App.PopDetailAsync();
        }

        /// <summary>
        /// Submission only triggers verification; it does not leave the screen.
        /// </summary>
        void Submit_Clicked(object sender, EventArgs e)
        {
            ViewModel.VerifySubmission();
        }

        async void Finish_Clicked(object sender, EventArgs e)
        {
            await App.PopDetailAsync();
        }

        void NCDropdown_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // The combo box's selected item is written back into the matching attribute list,
            // found by ListID, so the view model keeps one chosen value per list. A null selection
            // or an unmatched ListID makes this line throw.
            var c = (Syncfusion.XForms.ComboBox.SfComboBox)sender;
            NCAttributeListValue attList = (NCAttributeListValue)c.SelectedItem;
            ViewModel.NCAttributeLists.Find(x => x.ID == attList.ListID).SelectedValue = attList;
        }

        /// <summary>
        /// Builds the page in code; the form hides while IsBusy is true, and the busy layout added
        /// last overlays everything.
        /// </summary>
        private void InitializeComponent()
        {
            var booleanInverter = new BooleanInverter();
            Resources = new ResourceDictionary();
            Resources.Add("BooleanInverter", booleanInverter);
            Title = "Submit Non-Conformance";

            Frame CreateInputFrame(View content, double heightRequest)
            {
                return new Frame
                {
                    CornerRadius = 4,
                    Margin = new Thickness(5),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    OutlineColor = GetResource<Color>("ObbezoGrey"),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = heightRequest,
                    Content = content
                };
            }

            void AddToGrid(Grid grid, View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
            {
                Grid.SetRow(view, row);
                Grid.SetColumn(view, column);
                Grid.SetRowSpan(view, rowSpan);
                Grid.SetColumnSpan(view, columnSpan);
                grid.Children.Add(view);
            }

            var root = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            var mainLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.White
            };
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            mainLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: booleanInverter));

            var formLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            // Employee
            EmpName = new Entry();
            EmpName.SetBinding(Entry.TextProperty, "EmployeeName");
            EmpName.IsEnabled = false;
            var employeeInput = new SfTextInputLayout
            {
                Hint = "Employee",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                InputView = EmpName
            };
            Grid.SetRow(employeeInput, 0);
            formLayout.Children.Add(CreateInputFrame(employeeInput, 60));

            // Date
            NCDate = new Entry();
            NCDate.SetBinding(Entry.TextProperty, new Binding("NCDate", BindingMode.OneWay));
            NCDate.IsEnabled = false;
            var dateInput = new SfTextInputLayout
            {
                Hint = "Date",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                InputView = NCDate
            };
            Grid.SetRow(dateInput, 0);
            formLayout.Children.Add(CreateInputFrame(dateInput, 60));

            // Work order and operation details
            var workOrderGrid = new Grid { Padding = new Thickness(0) };
            workOrderGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
            workOrderGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
            workOrderGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
            workOrderGrid.RowDefinitions.Add(new RowDefinition { Height = 70 });
            workOrderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 10 });
            workOrderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            workOrderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var workOrderMarker = new Button
            {
                CornerRadius = 8,
                BackgroundColor = GetResource<Color>("ObbezoBlue"),
                Margin = new Thickness(1, 1, 0, 1)
            };
            AddToGrid(workOrderGrid, workOrderMarker, 0, 0, rowSpan: 5);

            var workOrderNumber = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 5, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = GetResource<Style>("LabelFieldValueStyle")
            };
            workOrderNumber.SetBinding(Label.TextProperty, "WorkOrder.WONumber");
            AddToGrid(workOrderGrid, workOrderNumber, 0, 1);

            var workOrderDueDate = new Label
            {
                Margin = new Thickness(0, 5, 10, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Style = GetResource<Style>("LabelGreyFieldStyle")
            };
            workOrderDueDate.SetBinding(Label.TextProperty, new Binding("WorkOrder.DueDate", stringFormat: "{0:dd/MM/yyyy}"));
            AddToGrid(workOrderGrid, workOrderDueDate, 0, 2);

            var workOrderName = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = GetResource<Style>("LabelGreyFieldStyle")
            };
            workOrderName.SetBinding(Label.TextProperty, "WorkOrder.WOName");
            AddToGrid(workOrderGrid, workOrderName, 1, 1, columnSpan: 2);

            var customer = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = GetResource<Style>("LabelGreyFieldStyle")
            };
            customer.SetBinding(Label.TextProperty, "WorkOrder.Customer");
            AddToGrid(workOrderGrid, customer, 2, 1);

            var salesOrderNumber = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = GetResource<Style>("LabelGreyFieldStyle")
            };
            salesOrderNumber.SetBinding(Label.TextProperty, "WorkOrder.SalesOrderNo");
            AddToGrid(workOrderGrid, salesOrderNumber, 2, 2);

            var operationGrid = new Grid { Padding = new Thickness(0) };
            operationGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
            operationGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
            operationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 30 });
            operationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            operationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var operationMarker = new Button
            {
                CornerRadius = 8,
                Margin = new Thickness(1, 1, 0, 1)
            };
            operationMarker.SetBinding(VisualElement.BackgroundColorProperty, "Operation.OperationStatusBG");
            AddToGrid(operationGrid, operationMarker, 0, 0, rowSpan: 4);

            var sequenceNumber = new Label
            {
                Style = GetResource<Style>("LabelWhiteMediumFieldStyle"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            sequenceNumber.SetBinding(Label.TextProperty, "Operation.SequenceNo");
            AddToGrid(operationGrid, sequenceNumber, 0, 0, rowSpan: 2);

            var operationId = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 5, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = GetResource<Style>("LabelFieldValueStyle")
            };
            operationId.SetBinding(Label.TextProperty, "Operation.ID");
            AddToGrid(operationGrid, operationId, 0, 1, columnSpan: 2);

            var operationDueDate = new Label
            {
                Margin = new Thickness(0, 5, 10, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Style = GetResource<Style>("LabelGreyFieldStyle")
            };
            operationDueDate.SetBinding(Label.TextProperty, new Binding("Operation.DueDate", stringFormat: "{0:dd/MM/yyyy}"));
            AddToGrid(operationGrid, operationDueDate, 0, 2);

            var operationDetails = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = GetResource<Style>("LabelGreyFieldStyle")
            };
            operationDetails.SetBinding(Label.TextProperty, "Operation.OperationDetails");
            AddToGrid(operationGrid, operationDetails, 1, 1, columnSpan: 2);

            var operationFrame = new Frame
            {
                CornerRadius = 8,
                Margin = new Thickness(5, 0, 8, 2),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                OutlineColor = Color.Gray,
                HasShadow = false,
                Content = operationGrid
            };
            AddToGrid(workOrderGrid, operationFrame, 3, 1, columnSpan: 2);

            var workOrderFrame = new Frame
            {
                CornerRadius = 8,
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                OutlineColor = Color.Gray,
                HasShadow = false,
                Content = workOrderGrid
            };
            formLayout.Children.Add(workOrderFrame);

            // TCM user
            TCMUser = new SfComboBox
            {
                Text = "Select TCM User",
                ShowBorder = true,
                HeightRequest = 40
            };
            TCMUser.SetBinding(SfComboBox.DataSourceProperty, "TCMUsers");
            TCMUser.SetBinding(SfComboBox.SelectedItemProperty, "SelectedTCMUser");
            TCMUser.IsEditableMode = false;
            TCMUser.DisplayMemberPath = "Name";
            TCMUser.Margin = new Thickness(5, 0, 5, 0);
            formLayout.Children.Add(CreateInputFrame(TCMUser, 60));

            // Non-conformance attributes
            NCDropdowns = new ListView
            {
                RowHeight = 75,
                SelectionMode = ListViewSelectionMode.None,
                ItemTemplate = new DataTemplate(LoadAttributeTemplate)
            };
            NCDropdowns.SetBinding(ListView.ItemsSourceProperty, "NCAttributeLists");
            formLayout.Children.Add(NCDropdowns);

            // Details
            var details = new Editor
            {
                Placeholder = "Details of Non-conformance",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 200,
                Margin = new Thickness(5),
                Style = GetResource<Style>("EditorStyle")
            };
            details.SetBinding(Editor.TextProperty, "NCDetails");
            formLayout.Children.Add(CreateInputFrame(details, 80));

            formLayout.Children.Add(new Label { HeightRequest = 80 });

            var scrollView = new ScrollView { Content = formLayout };
            mainLayout.Children.Add(scrollView);
            root.Children.Add(mainLayout);

            // Buttons
            var buttonLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White,
                Opacity = 0.95
            };
            AbsoluteLayout.SetLayoutFlags(buttonLayout, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(buttonLayout, new Rectangle(0, 1, 1, AbsoluteLayout.AutoSize));
            buttonLayout.SetBinding(VisualElement.IsVisibleProperty, "ButtonsEnabled");

            var buttonGrid = new Grid();
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var cancelButton = new Button
            {
                Text = "Cancel",
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Style = GetResource<Style>("ButtonGrayButtonStyle")
            };
            cancelButton.Clicked += Cancel_Clicked;
            AddToGrid(buttonGrid, cancelButton, 0, 0);

            var submitButton = new Button
            {
                Text = "Submit",
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Style = GetResource<Style>("ButtonGreenButtonStyle")
            };
            submitButton.Clicked += Submit_Clicked;
            AddToGrid(buttonGrid, submitButton, 0, 1);

            buttonLayout.Children.Add(buttonGrid);
            root.Children.Add(buttonLayout);

            // Submission result popup
            popUpResponse = new SfPopupLayout { BackgroundColor = Color.White };
            popUpResponse.SetBinding(SfPopupLayout.IsOpenProperty, "ResponsePopup");

            var popupStyle = new PopupStyle
            {
                HeaderBackgroundColor = Color.DimGray,
                HeaderFontAttribute = FontAttributes.Bold,
                HeaderTextAlignment = TextAlignment.Center,
                HeaderTextColor = Color.White
            };

            var popupView = new PopupView
            {
                ShowCloseButton = false,
                ShowFooter = false,
                ShowHeader = true,
                BackgroundColor = Color.White,
                HeightRequest = 280,
                AnimationMode = AnimationMode.None,
                HeaderTitle = "Submission Result",
                PopupStyle = popupStyle,
                ContentTemplate = new DataTemplate(LoadResponseTemplate)
            };
            popUpResponse.PopupView = popupView;
            root.Children.Add(popUpResponse);

            // Busy indicator
            var busyLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutFlags(busyLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(busyLayout, new Rectangle(0, 0, 1, 1));
            busyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            busyindicator = new Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator
            {
                Title = "Loading Operation...",
                AnimationType = Syncfusion.SfBusyIndicator.XForms.AnimationTypes.MovieTimer,
                Scale = 1.5,
                HeightRequest = 80,
                BackgroundColor = Color.Transparent,
                TextColor = GetResource<Color>("ObbezoGreen"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            busyLayout.Children.Add(busyindicator);
            root.Children.Add(busyLayout);

            Content = root;
        }

        private static T GetResource<T>(string key)
        {
            // Throws if the key is missing from application resources; the cast fails if the
            // stored value is not T.
            return (T)Application.Current.Resources[key];
        }

		private void __InitComponentRuntime ()
		{
			// The XAML must be loaded before the FindByName lookups below, which would otherwise
			// find nothing.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(NonConformance));
			EmpName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry> (this, "EmpName");
			NCDate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry> (this, "NCDate");
			TCMUser = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.ComboBox.SfComboBox> (this, "TCMUser");
			NCDropdowns = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView> (this, "NCDropdowns");
			popUpResponse = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.PopupLayout.SfPopupLayout> (this, "popUpResponse");
			busyindicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator> (this, "busyindicator");
		}

		/// <summary>
		/// Parent values are searched in order and the first element whose Resources holds the key
		/// wins. Application resources are the fallback. A null array skips straight to the
		/// fallback, and the result is null when no match is found.
		/// </summary>
		private static object FindTemplateResource (object[] parentValues, string key)
		{
			if (parentValues != null) {
				foreach (var value in parentValues) {
					if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue (key, out var resource))
						return resource;
				}
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out var appResource))
				return appResource;
			return null;
		}

		private sealed class DropdownCellTemplate {
			internal object[] parentValues;
			internal NonConformance root;

			public DropdownCellTemplate () {
			}

			internal object LoadDataTemplate ()
			{
				var comboBox = new SfComboBox {
					ShowBorder = true,
					HeightRequest = 40.0,
					IsEditableMode = false,
					DisplayMemberPath = "ListValue",
					SelectedValuePath = "ID",
					Margin = new Thickness (5, 0, 5, 0)
				};
				// With ListName "Defect", the box shows "Select Defect" until a value is picked.
				comboBox.SetBinding (SfComboBox.TextProperty, new Binding ("ListName", stringFormat: "Select {0}"));
				comboBox.SetBinding (SfComboBox.DataSourceProperty, new Binding ("ListValues"));
				// Every cell's combo box uses the same page handler, so the handler has to tell
				// the lists apart by the sender or its binding context. root must be set before
				// this runs, or this line throws.
				comboBox.SelectionChanged += root.NCDropdown_SelectionChanged;

				var frame = new Frame {
					CornerRadius = 4f,
					Margin = new Thickness (5),
					Padding = new Thickness (0),
					BackgroundColor = Color.White,
					HasShadow = false,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 60.0,
					Content = comboBox
				};
				// The type pattern means a missing resource, or one that is not a Color, leaves
				// the frame's default outline in place.
				if (FindTemplateResource (parentValues, "ObbezoGrey") is Color outlineColor)
					frame.OutlineColor = outlineColor;

				var stack = new StackLayout {
					Padding = new Thickness (0),
					Margin = new Thickness (0)
				};
				stack.Children.Add (frame);

				var cell = new ViewCell ();
				// Each cell gets its own name scope so names inside the template do not clash with
				// the page's scope or with other cells.
				NameScope.SetNameScope (cell, new NameScope ());
				cell.View = stack;
				return cell;
			}
		}

		private sealed class ResponseTemplate {
			internal object[] parentValues;
			internal NonConformance root;

			public ResponseTemplate () {
			}

			internal object LoadDataTemplate ()
			{
				var titleLabel = new Label {
					LineBreakMode = LineBreakMode.WordWrap,
					HorizontalTextAlignment = TextAlignment.Center,
					HeightRequest = 30.0,
					Margin = new Thickness (5)
				};
				titleLabel.SetBinding (Label.TextProperty, new Binding ("ReturnedNC"));
				// The as cast gives null when the style is missing or of another type, so the
				// label keeps its default look.
				titleLabel.Style = FindTemplateResource (parentValues, "LabelGreenTitleStyle") as Style;

				var messageLabel = new Label {
					Text = "Non-conformance has been submitted.",
					LineBreakMode = LineBreakMode.WordWrap,
					HorizontalTextAlignment = TextAlignment.Center,
					HeightRequest = 40.0,
					Margin = new Thickness (5)
				};
				messageLabel.Style = FindTemplateResource (parentValues, "LabelGreyFieldStyle") as Style;

				var finishButton = new Button {
					Text = "Finish",
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// root must be set before this template is loaded, since the handler is taken from
				// it.
				finishButton.Clicked += root.Finish_Clicked;
				finishButton.Style = FindTemplateResource (parentValues, "ButtonGreenButtonStyle") as Style;

				var stack = new StackLayout {
					BackgroundColor = Color.White,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness (10),
					WidthRequest = 150.0
				};
				stack.Children.Add (titleLabel);
				stack.Children.Add (messageLabel);
				stack.Children.Add (finishButton);

				var scrollView = new ScrollView {
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					BackgroundColor = Color.White
				};
				// The popup content gets its own name scope, kept apart from the page's.
				NameScope.SetNameScope (scrollView, new NameScope ());
				scrollView.Content = stack;
				return scrollView;
			}
		}

        private Entry EmpName;
        private Entry NCDate;
        private SfComboBox TCMUser;
        private ListView NCDropdowns;
        private SfPopupLayout popUpResponse;
        private Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator busyindicator;

        /// <summary>
        /// One drop-down cell per non-conformance attribute list; resources are looked up on the
        /// list and then the page.
        /// </summary>
        private object LoadAttributeTemplate()
        {
            return new DropdownCellTemplate { root = this, parentValues = new object[] { NCDropdowns, this } }.LoadDataTemplate();
        }

        /// <summary>
        /// Content of the submission result popup.
        /// </summary>
        private object LoadResponseTemplate()
        {
            return new ResponseTemplate { root = this, parentValues = new object[] { popUpResponse, this } }.LoadDataTemplate();
        }
    }
}
