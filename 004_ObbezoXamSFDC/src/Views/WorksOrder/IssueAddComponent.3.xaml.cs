namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Autofac;
    using FormsToolkit;
    using Acr.UserDialogs;
    using ZXing.Mobile;
    using Plugin.Media;
    using ZXing.Net.Mobile.Forms;
    using Syncfusion.XForms.Buttons;
    using Syncfusion.SfPicker.XForms;
    using Syncfusion.SfBusyIndicator.XForms;

    using Obbezo.Xam.SFDC.Helpers.WorksOrder;
    using Obbezo.Xam.SFDC.Services.Interfaces;
    using Obbezo.Xam.SFDC.Helpers;
    using Obbezo.Xam.SFDC.Resx;
    using Obbezo.Xam.SFDC.Models.BrilliantModels;
    using Obbezo.Xam.SFDC.Classses;
    using Obbezo.Xam.SFDC.Models.SFModels;
    using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
    using Obbezo.Xam.SFDC.Services;
    using Obbezo.Xam.SFDC.Controls;


    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueAddComponent : ViewPage<IssueAddComponentVM>, IScanHandler
    {
        private sealed partial class fd
        {
            /// <summary>
            /// Builds one warehouse row in code: the name label on top, then a block holding the
            /// three-column quantity grid and a divider. The returned root is the template content
            /// for a single item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new StackLayout();

                var warehouseLabel = new Label
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = (Style)FindStaticResource("LabelFieldStyle"),
                    HeightRequest = 20
                };
                warehouseLabel.SetBinding(Label.TextProperty, new Binding("WarehouseName"));
                root.Children.Add(warehouseLabel);

                var details = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0)
                };

                var stockGrid = new Grid();
                // Three equal star weights split the row into thirds; only their ratio matters, so
                // 33 each gives the same layout as 1 each.
                stockGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
                stockGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
                stockGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });

                // The leading spaces in this format push the in-stock figure away from the left
                // edge; the other two columns have none. A value of 12.5 shows as "      12.50".
                stockGrid.Children.Add(CreateQuantityLabel("InStock", "      {0:0.00}", 0));
                stockGrid.Children.Add(CreateQuantityLabel("Allocated", "{0:0.00}", 1));
                stockGrid.Children.Add(CreateQuantityLabel("FreeStock", "{0:0.00}", 2));

                details.Children.Add(stockGrid);

                var divider = new BoxView
                {
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5, 0, 5, 0)
                };
                // The lookup can return null or a non-Color value, so the divider keeps its
                // default background unless a Color is found.
                var dividerColor = FindStaticResource("ObbezoGrey");
                if (dividerColor is Color color)
                {
                    divider.BackgroundColor = color;
                }
                details.Children.Add(divider);

                root.Children.Add(details);
                return root;
            }

            private Label CreateQuantityLabel(string path, string stringFormat, int column)
            {
                var label = new Label
                {
                    VerticalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(0),
                    HeightRequest = 25,
                    Style = (Style)FindStaticResource("LabelGreyFieldStyle")
                };
                // Column index 0, 1 or 2 must match a definition in the grid; any other index
                // falls outside the three columns.
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
                // A dynamic resource here means the font size follows later changes to
                // "FontMediumSmall", unlike the style, which is read once.
                label.SetDynamicResource(Label.FontSizeProperty, "FontMediumSmall");
                return label;
            }

            /// <summary>
            /// Searches the parent elements' resources in order, then the application's, and
            /// returns the first match. Returns null when the key is found nowhere, so the Style
            /// casts above then get null.
            /// </summary>
            private object FindStaticResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                return null;
            }
        }
    }
}
