using System.Collections.Generic;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
        /// <summary>
        /// Builds the per-item card for the operations list; the template factory runs once per
        /// realized cell, so styles are looked up each time a card is created.
        /// </summary>
        private DataTemplate CreateOperationCardTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Both rows are fixed at 22 units, so wrapped text beyond one line is clipped
                // rather than growing the card.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var woNumberLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = FindStyle("LabelEntryTitleStyle"),
                    Margin = new Thickness(5, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Start
                };
                woNumberLabel.SetBinding(Label.TextProperty, "WONumber");
                grid.Children.Add(woNumberLabel, 0, 0);

                var idLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = FindStyle("LabelGreyFieldStyle"),
                    Margin = new Thickness(5, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Start
                };
                idLabel.SetBinding(Label.TextProperty, "ID");
                grid.Children.Add(idLabel, 1, 0);

                var detailsLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = FindStyle("LabelGreyFieldStyle"),
                    Margin = new Thickness(5, -2, 5, 0),
                    VerticalOptions = LayoutOptions.Start
                };
                detailsLabel.SetBinding(Label.TextProperty, "OperationDetails");
                // Span must be set before the add so the details label covers both columns of the
                // second row.
                Grid.SetColumnSpan(detailsLabel, 2);
                grid.Children.Add(detailsLabel, 0, 1);

                return new Frame
                {
                    CornerRadius = 8f,
                    Margin = new Thickness(5),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    OutlineColor = Color.Gray,
                    HasShadow = false,
                    Content = grid
                };
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources; a key missing from both
        /// throws instead of returning null, so a typo fails when the card is built.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (Style)value;

            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
