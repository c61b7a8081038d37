using Plugin.Media;
using Plugin.Media.Abstractions;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Core.Converters;
using Obbezo.Xam.SFDC.Models.Procedures;
using Obbezo.Xam.SFDC.Singletons;
using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    public partial class IssueAddComponent : IScanHandler
    {
        /// <summary>
        /// Builds the row template for the available-stock list; each call returns a fresh view
        /// tree, so the list can create one per row.
        /// </summary>
        StackLayout CartItemsList_DataTemplate()
        {
            StackLayout IssueAddComponentView = new StackLayout();
            IssueAddComponentView.Margin = new Thickness(5);

            Grid grid = new Grid();
            // Star widths are proportional: 50/30/20 gives the batch or serial number half the
            // row, the date 30% and the quantity 20%, whatever the screen width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

            Label IdentificationNoLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["LabelFieldStyle"]
            };
            // A dynamic resource, unlike the style's fixed value, follows later changes to
            // "FontSmall" at run time.
            IdentificationNoLabel.SetDynamicResource(Label.FontSizeProperty, "FontSmall");

            IdentificationNoLabel.SetValue(Grid.RowProperty, 0);
            IdentificationNoLabel.SetValue(Grid.ColumnProperty, 0);
            IdentificationNoLabel.SetBinding(Label.TextProperty, new Binding("IdentificationNo"));
            grid.Children.Add(IdentificationNoLabel);

            Label UseByDateLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["LabelFieldStyle"]
            };
            UseByDateLabel.SetDynamicResource(Label.FontSizeProperty, "FontSmall");

            UseByDateLabel.SetValue(Grid.RowProperty, 0);
            UseByDateLabel.SetValue(Grid.ColumnProperty, 1);
            // Day-first format, so 5 March 2024 shows as 05/03/2024.
            UseByDateLabel.SetBinding(Label.TextProperty, new Binding("UseByDate") { StringFormat = "{0:dd/MM/yyyy}" });
            // The column is kept even when the date is hidden, so quantities stay aligned across
            // rows.
            UseByDateLabel.SetBinding(Label.IsVisibleProperty, new Binding("ShowUseByDate"));
            grid.Children.Add(UseByDateLabel);

            Label QuantityAvailableLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["LabelFieldStyle"]
            };
            QuantityAvailableLabel.SetDynamicResource(Label.FontSizeProperty, "FontSmall");

            QuantityAvailableLabel.SetValue(Grid.RowProperty, 0);
            QuantityAvailableLabel.SetValue(Grid.ColumnProperty, 2);
            // Always two decimals: 3 shows as 3.00 and 2.456 as 2.46.
            QuantityAvailableLabel.SetBinding(Label.TextProperty, new Binding("QuantityAvailable") { StringFormat = "{0:0.00}" });

            grid.Children.Add(QuantityAvailableLabel);

            IssueAddComponentView.Children.Add(grid);

            return IssueAddComponentView;
        }
    }
}
