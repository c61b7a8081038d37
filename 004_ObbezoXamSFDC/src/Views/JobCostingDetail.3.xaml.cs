using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Views
{
	public partial class JobCostingDetail : ViewPage<JobCostingDetailVM>
	{
		private sealed partial class StageTemplateLoader
		{
			/// <summary>
			/// Builds one stage card per call; the DataTemplate calls it for each item, so every
			/// card gets its own frame, gesture recognizer and labels.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var frame = new Frame
				{
					CornerRadius = 8f,
					Margin = new Thickness(5),
					Padding = new Thickness(0),
					BackgroundColor = Color.White,
					OutlineColor = Color.Gray,
					HasShadow = false
				};

				var tapGestureRecognizer = new TapGestureRecognizer();
				// Every card routes taps to the same page handler, which tells stages apart by the
				// tapped card's binding context.
				tapGestureRecognizer.Tapped += root.StageSelected;
				frame.GestureRecognizers.Add(tapGestureRecognizer);

				var grid = new Grid { Padding = new Thickness(0) };
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
				// The fixed 40 by 40 cell keeps the badge square whatever the sequence number's
				// width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				// Occupies the same cell as the sequence label, so the badge is added first and
				// the label is drawn over it.
				var sequenceBox = new BoxView
				{
					CornerRadius = new CornerRadius(8),
					BackgroundColor = (Color)FindResource("ObbezoGrey"),
					Margin = new Thickness(1, 1, 0, 1)
				};
				Grid.SetRow(sequenceBox, 0);
				Grid.SetColumn(sequenceBox, 0);
				grid.Children.Add(sequenceBox);

				var sequenceLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0)
				};
				Grid.SetRow(sequenceLabel, 0);
				Grid.SetColumn(sequenceLabel, 0);
				sequenceLabel.SetBinding(Label.TextProperty, "Sequence");
				sequenceLabel.Style = (Style)FindResource("LabelWhiteMediumFieldStyle");
				grid.Children.Add(sequenceLabel);

				var descriptionLabel = new Label
				{
					Margin = new Thickness(10, 0, 0, 0),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.TailTruncation
				};
				Grid.SetRow(descriptionLabel, 0);
				Grid.SetColumn(descriptionLabel, 1);
				descriptionLabel.SetBinding(Label.TextProperty, "Description");
				descriptionLabel.Style = (Style)FindResource("LabelGreyFieldStyle");
				grid.Children.Add(descriptionLabel);

				frame.Content = grid;
				return frame;
			}

			private object FindResource(string key)
			{
				// Searches the parent chain in array order, so the first element defining the key
				// wins over later parents and over application resources.
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
							return value;
					}
				}

				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
					return appValue;

				// An absent colour or style key fails while the card is being built rather than
				// leaving the card unstyled.
				throw new KeyNotFoundException(key);
			}
		}

		private sealed partial class DataTemplateContext
		{
			internal object[] parentValues;
			internal JobCostingDetail root;
		}
	}
}
