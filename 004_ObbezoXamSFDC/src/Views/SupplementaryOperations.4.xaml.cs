using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.Operations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplementaryOperations : ViewPage<SupplementaryOperationsVM>
    {
        public SupplementaryOperations()
        {
            InitializeComponent();

            // The factory runs once per rendered cell, so every card gets its own views; binding
            // paths resolve against that row's item.
            listView.ItemTemplate = new DataTemplate(() =>
            {
                // Row heights 30 and 40 and the fixed 30-wide first column are sized for the
                // sequence number and the checkbox beneath it; the second column takes the
                // remaining width.
                var outerGrid = new Grid()
                {
                    Padding = new Thickness(0),
                    RowDefinitions = {
                        new RowDefinition{Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30")},
                        new RowDefinition{Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40")}
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") }
                    }
                };

                // Zero padding lets the grid, and with it the bar, reach the rounded border.
                Frame border = new Frame
                {
                    CornerRadius = 4,
                    Margin = new Thickness(5, 0, 5, 5),
                    Padding = new Thickness(0, 0, 0, 0),
                    BackgroundColor = Color.White,
                    BorderColor = Color.Gray,
                    HasShadow = false
                };

                // Occupies only the top-left cell, so the grey bar sits behind the number and not
                // behind the checkbox.
                var leftBar = new BoxView
                {
                    CornerRadius = (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString("4"),
                    BackgroundColor = (Color)Application.Current.Resources["ObbezoGrey"],
                    Margin = new Thickness(0, 0, 0, 1)
                };

                var noLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelWhiteMediumFieldStyle"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                noLabel.SetBinding(Label.TextProperty, new Binding("SequenceNo"));

                // Tail truncation keeps long names on one line, which the fixed 30-high row needs.
                var htuLabel = new Label { Margin = new Thickness(10, 0, 10, 0), Style = (Style)Application.Current.Resources["LabelFieldValueStyle"], HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
                htuLabel.SetBinding(Label.TextProperty, new Binding("Name"));

                var isSelectedCheckbox = new CheckBox { Color = (Color)Application.Current.Resources["ObbezoBlue"], HorizontalOptions = LayoutOptions.StartAndExpand, Margin = new Thickness(2) };
                isSelectedCheckbox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected"));

                var skuCodeLabel = new Label { Style = (Style)Application.Current.Resources["LabelGreyFieldStyle"], HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10, 0, 0, 0), LineBreakMode = LineBreakMode.TailTruncation };
                skuCodeLabel.SetBinding(Label.TextProperty, new Binding("ID"));

                outerGrid.Children.Add(leftBar, 0, 0);
                // Added after leftBar so the sequence number draws on top of the bar; children
                // added later to the same cell render above earlier ones.
                outerGrid.Children.Add(noLabel, 0, 0);
                outerGrid.Children.Add(htuLabel, 1, 0);

                outerGrid.Children.Add(isSelectedCheckbox, 0, 1);
                outerGrid.Children.Add(skuCodeLabel, 1, 1);

                border.Content = outerGrid;

                return border;
            });
        }
    }
}
