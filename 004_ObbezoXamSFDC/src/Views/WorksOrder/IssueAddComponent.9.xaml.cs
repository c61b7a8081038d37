using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Core.Logs;
using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    /// <seealso cref="Obbezo.Xam.SFDC.Controls.ViewPage{IssueAddComponentVM}"/>
    /// <seealso cref="Obbezo.Xam.SFDC.Classses.IScanHandler"/>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueAddComponent : ViewPage<IssueAddComponentVM>, IScanHandler
    {
        private sealed partial class fh
        {
            internal object LoadDataTemplate()
            {
                var stackLayout = new StackLayout();
                stackLayout.Margin = new Thickness(5d);

                var grid = new Grid();
                // Star widths 30:15:55 split the row proportionally; on a 300-unit-wide row that
                // gives 90, 45 and 165.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(55, GridUnitType.Star) });

                grid.Children.Add(CreateFieldLabel("BinName", 0));
                grid.Children.Add(CreateFieldLabel("QuantityAvailable", 1));
                grid.Children.Add(CreateFieldLabel("IdentificationNo", 2));

                stackLayout.Children.Add(grid);
                return stackLayout;
            }

            private Label CreateFieldLabel(string bindingPath, int column)
            {
                var label = new Label();
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, new Binding(bindingPath));
                // The style is applied before the font size so the dynamic size is not overridden
                // by any size the style sets.
                label.Style = (Style)FindStaticResource("LabelFieldStyle");
                // Dynamic binding lets the small font size follow later changes to the FontSmall
                // resource, unlike the style resolved once above.
                label.SetDynamicResource(Label.FontSizeProperty, "FontSmall");
                return label;
            }

            private object FindStaticResource(string key)
            {
                if (parentValues != null)
                {
                    // Ancestors are searched in the order parentValues yields them, so the first
                    // element whose resources hold the key wins over later ones and over the
                    // application dictionary.
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                            return value;
                    }
                }

                // Application-level resources are the fallback only when no ancestor defines the
                // key; a missing application or dictionary falls through to the exception.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;

                // Failing loudly keeps a missing style key from silently producing an unstyled
                // row.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
