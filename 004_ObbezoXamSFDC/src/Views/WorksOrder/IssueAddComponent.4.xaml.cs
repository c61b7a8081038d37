using FormsToolkit;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Core;
using Obbezo.Xam.SFDC.Interfaces;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.WorksOrder;
using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using Obbezo.Xam.SFDC.Views.Popups;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXingBarcodeFormat = ZXing.BarcodeFormat;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueAddComponent : ViewPage<IssueAddComponentVM>, IScanHandler
    {
        /// <summary>
        /// Builds the row template for the stock list: a two-column grid with the component name on
        /// the left and the quantity in stock on the right.
        /// </summary>
        private DataTemplate CreateStockItemTemplate()
        {
            // The factory runs once per row the list creates, so every row gets its own grid and
            // labels rather than sharing one instance.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Star widths are proportional, so the name takes 70% of the row width and the
                // stock quantity takes 30%.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });

                var nameLabel = CreateFieldLabel("Name");
                Grid.SetColumn(nameLabel, 0);
                grid.Children.Add(nameLabel);

                var stockLabel = CreateFieldLabel("QuantityInStock");
                Grid.SetColumn(stockLabel, 1);
                grid.Children.Add(stockLabel);

                var layout = new StackLayout();
                layout.Children.Add(grid);
                return layout;
            });
        }

        private Label CreateFieldLabel(string path)
        {
            var label = new Label
            {
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Style = FindStyle("LabelFieldStyle"),
                HeightRequest = 40
            };
            // The binding path is resolved against each row's BindingContext, so it must match a
            // property name on the row's item.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        private Style FindStyle(string key)
        {
            object value;
            // Page resources are checked before application resources, so a page-level style with
            // the same key takes precedence.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // A missing key, or a resource under that key that is not a Style, leaves the label's
            // Style null, so it renders with the default look.
            return null;
        }
    }
}
