using System;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Obbezo.Xam.SFDC.Views {
    
    public partial class OperationDetail : Obbezo.Xam.SFDC.Controls.ViewPage<Obbezo.Xam.SFDC.ViewModels.OperationDetailVM> {
        
        private sealed partial class dr {
            
            /// <summary>
            /// Builds the panel by hand each time the template is loaded: a prompt label, the list
            /// and a button, in that order.
            /// </summary>
            internal object LoadDataTemplate() {
                var layout = new StackLayout {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10)
                };
                
                var list = new SfListView {
                    ItemSize = 64,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 270,
                    Margin = new Thickness(10)
                };
                
                // The layout gets its own name scope so "multiList" resolves inside each instance
                // this template produces and does not clash with the page's names.
                var nameScope = new NameScope();
                NameScope.SetNameScope(layout, nameScope);
                ((INameScope)nameScope).RegisterName("multiList", list);
                // Only sets StyleId when nothing has assigned one yet, so an existing id is kept.
                if (list.StyleId == null) {
                    list.StyleId = "multiList";
                }
                
                var label = new Label {
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)FindResource("LabelOrangeTitleStyle"),
                    Margin = new Thickness(5, 0, 5, 0)
                };
                label.SetBinding(Label.TextProperty, "MultiCompleteText");
                layout.Children.Add(label);
                
                list.SetBinding(SfListView.ItemsSourceProperty, "MultiStartList");
                
                var itemTemplate = new DataTemplate();
                // The item template's ancestor chain is this template, the list and the layout,
                // followed by this template's own ancestors. Slots 0 to 2 are filled below, so
                // with 4 parent values the array holds 7 entries.
                var itemParents = new object[parentValues.Length + 3];
                Array.Copy(parentValues, 0, itemParents, 3, parentValues.Length);
                itemParents[0] = itemTemplate;
                itemParents[1] = list;
                itemParents[2] = layout;
                var itemTemplateContext = new dt();
                itemTemplateContext.parentValues = itemParents;
                itemTemplateContext.root = root;
                ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateContext.LoadDataTemplate;
                list.ItemTemplate = itemTemplate;
                layout.Children.Add(list);
                
                var button = new SfButton {
                    Text = "Fully Complete",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 55,
                    VerticalOptions = LayoutOptions.End,
                    FontFamily = (string)FindResource("RobotoFontBold"),
                    BackgroundColor = (Color)FindResource("ObbezoLightGrey")
                };
                // Every instance's button is wired to the page's handler, so the page does the
                // work for the whole list.
                button.Clicked += root.ConfirmMultiComplete_Clicked;
                // This is a dynamic resource, unlike the other looked-up values, so the font size
                // follows later changes to "FontLarge18". The colours and fonts are read once
                // here.
                button.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
                button.TextColor = (Color)FindResource("ObbezoGreen");
                button.BorderColor = (Color)FindResource("ObbezoGrey");
                button.BorderWidth = 2;
                button.FontAttributes = FontAttributes.Bold;
                button.SetValue(SfBorder.CornerRadiusProperty, new Thickness(8));
                button.Margin = new Thickness(0, 15, 0, 5);
                button.Padding = new Thickness(0);
                layout.Children.Add(button);
                
                return layout;
            }
            
            /// <summary>
            /// Looks a key up through each ancestor element's resources in parentValues order,
            /// nearest first, then the application's resources. Returns null when nothing matches,
            /// so the casts at the call sites to Color or Thickness throw for a missing key, while
            /// string or Style casts pass null through.
            /// </summary>
            private object FindResource(string key) {
                object value;
                foreach (var parent in parentValues) {
                    var element = parent as VisualElement;
                    if (element != null && element.Resources.TryGetValue(key, out value)) {
                        return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                return null;
            }
        }
    }
}
