using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Views.Operations
{
	public partial class NonConformance : global::Obbezo.Xam.SFDC.Controls.ViewPage<global::Obbezo.Xam.SFDC.ViewModels.NonCoformanceVM> {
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
	}
}
