using FormsToolkit;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class JobCostingDetail : Obbezo.Xam.SFDC.Controls.ViewPage<JobCostingDetailVM>
    {
        /// <summary>
        /// Builds the per-activity card template; the factory runs once per item, so every card
        /// gets its own views and its own tap recognizer.
        /// </summary>
        DataTemplate LoadDataTemplate() {
			// Looks in the page's resources first, then the application's, so a page-level key
			// overrides an app-wide one; returns null when neither has it.
			object FindStaticResource(string key)
			{
				if (Resources != null && Resources.TryGetValue(key, out object value))
					return value;
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				return null;
			}

			DataTemplate d1 = new DataTemplate(() =>
			{
				// Create views with bindings for displaying each property.
				Frame frame = new Frame {
					CornerRadius = 8,
					Margin = new Thickness(5, 5, 5, 5),
					Padding = new Thickness(0, 0, 0, 0),
					BackgroundColor = Color.White,
					OutlineColor = Color.Gray,
					HasShadow = false
				};
				TapGestureRecognizer picker_tap_gesture_recognizer = new TapGestureRecognizer();
				// The handler's sender is this frame, whose BindingContext is the tapped activity.
				picker_tap_gesture_recognizer.Tapped += ActivitySelected;
				frame.GestureRecognizers.Add(picker_tap_gesture_recognizer);

				Grid grid = new Grid {
					Padding = new Thickness(0, 0, 0, 0)
				};	

				// A fixed 40 by 40 cell keeps the sequence badge square whatever the description
				// length.
				RowDefinition rowDefinition1 = new RowDefinition();
				rowDefinition1.Height = new GridLength(40);
				
				grid.RowDefinitions.Add(rowDefinition1);
				ColumnDefinition columnDefinition1 = new ColumnDefinition();
				columnDefinition1.Width = new GridLength(40);
				
				grid.ColumnDefinitions.Add(columnDefinition1);
				ColumnDefinition columnDefinition2 = new ColumnDefinition();
				columnDefinition2.Width = GridLength.Star;
				
				grid.ColumnDefinitions.Add(columnDefinition2);
				
				BoxView boxView1 = new BoxView();
				Grid.SetRow(boxView1, 0);
				Grid.SetColumn(boxView1, 0);
				boxView1.CornerRadius = new CornerRadius(8);
				// The cast throws if "ObbezoGrey" is missing or not a Color, because a null
				// cannot be unboxed to Color.
				boxView1.BackgroundColor = (Color)FindStaticResource("ObbezoGrey");
				// Leaves one unit on the outer edges so the grey box sits inside the frame's
				// outline.
				boxView1.Margin = new Thickness(1, 1, 0, 1);
				grid.Children.Add(boxView1);
				Label label1 = new Label();
				Grid.SetRow(label1, 0);
				Grid.SetColumn(label1, 0);
				label1.SetBinding(Label.TextProperty, new Binding("Sequence"));
				label1.HorizontalOptions = LayoutOptions.Center;
				label1.VerticalOptions = LayoutOptions.Center;
				label1.Margin = new Thickness(0, 0, 0, 0);
				label1.Style = (Style)FindStaticResource("LabelWhiteMediumFieldStyle");
				grid.Children.Add(label1);
				
				Label label2 = new Label();
				Grid.SetRow(label2, 0);
				Grid.SetColumn(label2, 1);
				label2.SetBinding(Label.TextProperty, new Binding("Description"));
				label2.Margin = new Thickness(10, 0, 0, 0);
				label2.HorizontalOptions = LayoutOptions.StartAndExpand;
				label2.VerticalOptions = LayoutOptions.Center;
				label2.LineBreakMode = LineBreakMode.TailTruncation;
				label2.Style = (Style)FindStaticResource("LabelGreyFieldStyle");
				grid.Children.Add(label2);
				

				frame.Content = grid;
				return frame;
			});
			return d1;
		}
	}
}
