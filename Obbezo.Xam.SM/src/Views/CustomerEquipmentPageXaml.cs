/*
 * Builds, in code, the card cell that shows one equipment item, with the name on top and up to six
 * detail rows below. LoadDataTemplate makes a five-column grid and fills it. It looks up a shared
 * converter and a title style through FindResource, which throws if either key is absent.
 * CreateIcon and CreateDetailLabel bind each row's icon and text to the same item path, and
 * AddToGrid places them. The finished grid becomes the content of a FrameViewCell.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models.Tools;

namespace Obbezo.Xam.SM.Views
{
	public partial class CustomerEquipmentPage : global::Obbezo.Xam.SM.Controls.SMContentPage
	{
		private sealed partial class cw
		{
			/// <summary>
			/// Runs once per cell being created, so every call builds a fresh grid and fresh
			/// labels; no views are shared between items.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// One converter instance serves every row's visibility binding.
				IValueConverter notNullConverter = (IValueConverter)FindResource("notNullConv");

				GridLength iconColumnWidth;
				// Only the third column varies by platform. On platforms not listed it falls back
				// to the default GridLength value.
				switch (Device.RuntimePlatform)
				{
					case Device.UWP:
						iconColumnWidth = new GridLength(60);
						break;
					case Device.iOS:
					case Device.Android:
						iconColumnWidth = new GridLength(50);
						break;
					default:
						iconColumnWidth = default(GridLength);
						break;
				}

				// The five columns are a 20-unit icon column, a star column that takes the
				// remaining width, the platform icon column and two 20-unit columns. The seven
				// rows are a fixed 25-unit title row and six auto rows, one per detail.
				Grid grid = new Grid { RowSpacing = 5 };
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = iconColumnWidth });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				Label nameLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				nameLabel.Style = (Style)FindResource("LabelCardTitleStyle");
				nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
				// Spans all five columns so a long name can use the full card width.
				AddToGrid(grid, nameLabel, 0, 0, 5);

				IconLabel detail1Icon = CreateIcon("Information", "Detail1", notNullConverter);
				AddToGrid(grid, detail1Icon, 1, 0);

				Label detail1Label = CreateDetailLabel("Detail1", notNullConverter);
				AddToGrid(grid, detail1Label, 1, 1, 2);

				IconLabel detail2Icon = CreateIcon("Information", "Detail2", notNullConverter);
				AddToGrid(grid, detail2Icon, 2, 0);

				Label detail2Label = CreateDetailLabel("Detail2", notNullConverter);
				AddToGrid(grid, detail2Label, 2, 1, 2);

				IconLabel idNumberIcon = CreateIcon("Tag", "IDNumber", notNullConverter);
				// Sets the size explicitly, overriding the size the other icons keep.
				idNumberIcon.FontSize = 16;
				AddToGrid(grid, idNumberIcon, 3, 0);

				Label idNumberLabel = CreateDetailLabel("IDNumber", notNullConverter);
				AddToGrid(grid, idNumberLabel, 3, 1, 2);

				IconLabel serialNumberIcon = CreateIcon("ClipboardText", "SerialNumber", notNullConverter);
				AddToGrid(grid, serialNumberIcon, 4, 0);

				Label serialNumberLabel = CreateDetailLabel("SerialNumber", notNullConverter);
				AddToGrid(grid, serialNumberLabel, 4, 1);

				IconLabel warrantyIcon = CreateIcon("Timer", "WarrantyExpiry", notNullConverter);
				// Shares row 3 with the ID number, with the icon in the last column.
				AddToGrid(grid, warrantyIcon, 3, 4);

				// The format gives a two-digit day, month and year separated by slashes.
				Label warrantyLabel = CreateDetailLabel("WarrantyExpiry", notNullConverter, "{0:dd/MM/yy}");
				// Aligned to the end so the date sits next to its icon in column 4.
				warrantyLabel.HorizontalOptions = LayoutOptions.End;
				AddToGrid(grid, warrantyLabel, 3, 2, 2);

				IconLabel groupIcon = CreateIcon("Group", "GroupName", notNullConverter);
				AddToGrid(grid, groupIcon, 5, 0);

				Label groupLabel = CreateDetailLabel("GroupName", notNullConverter);
				groupLabel.HeightRequest = 25;
				AddToGrid(grid, groupLabel, 5, 1, 4);

				IconLabel serviceTypeIcon = CreateIcon("Wrench", "ServiceTypeName", notNullConverter);
				serviceTypeIcon.HorizontalOptions = LayoutOptions.Center;
				AddToGrid(grid, serviceTypeIcon, 6, 0);

				Label serviceTypeLabel = CreateDetailLabel("ServiceTypeName", notNullConverter);
				serviceTypeLabel.HeightRequest = 25;
				AddToGrid(grid, serviceTypeLabel, 6, 1, 4);

				FrameViewCell cell = new FrameViewCell();
				cell.FrameContent = grid;
				return cell;
			}

			/// <summary>
			/// Checks each entry of parentValues in order and returns the first match, then falls
			/// back to application resources. Entries that are not VisualElements are skipped.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						VisualElement element = parent as VisualElement;
						object value;
						if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
							return value;
					}
				}

				object applicationValue;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out applicationValue))
					return applicationValue;

				// Throws instead of returning null, so a missing key stops the template build at
				// once.
				throw new KeyNotFoundException(string.Format("Resource '{0}' not found.", key));
			}

			private static IconLabel CreateIcon(string iconName, string visibilityPath, IValueConverter notNullConverter)
			{
				IconLabel icon = new IconLabel();
				// The icon binds IsVisible to the same path and converter as its detail label, so
				// both show or hide together.
				icon.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath, converter: notNullConverter));
				// The icon glyph comes from the property named by iconName on
				// MaterialIcons.Instance, not from the item.
				icon.SetBinding(Label.TextProperty, new Binding(iconName, source: MaterialIcons.Instance));
				return icon;
			}

			private static Label CreateDetailLabel(string path, IValueConverter notNullConverter, string stringFormat = null)
			{
				Label label = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
				label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: notNullConverter));
				label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
				return label;
			}

			/// <summary>
			/// Row and column are set before the view is added to the grid. A span of 1 or less
			/// leaves the default single-column span in place.
			/// </summary>
			private static void AddToGrid(Grid grid, View view, int row, int column, int columnSpan = 1)
			{
				Grid.SetRow(view, row);
				Grid.SetColumn(view, column);
				if (columnSpan > 1)
					Grid.SetColumnSpan(view, columnSpan);
				grid.Children.Add(view);
			}
		}
	}
}
