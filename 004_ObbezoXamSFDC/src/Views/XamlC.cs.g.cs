#pragma warning disable 1591

namespace Obbezo.Xam.SFDC.Views {
    using Xamarin.Forms;
    
    public partial class JobCostingDetail : Obbezo.Xam.SFDC.Controls.ViewPage<Obbezo.Xam.SFDC.ViewModels.JobCostingDetailVM> {
        
        private sealed partial class SubOperationTemplate {
            
            internal object LoadDataTemplate() {
                var __frame = new Xamarin.Forms.Frame();
                var __tapGesture = new Xamarin.Forms.TapGestureRecognizer();
                var __grid = new Xamarin.Forms.Grid{
                    Padding = new Xamarin.Forms.Thickness(0)
                };
                var __rowdef1 = new Xamarin.Forms.RowDefinition();
                var __rowdef2 = new Xamarin.Forms.RowDefinition();
                var __coldef1 = new Xamarin.Forms.ColumnDefinition();
                var __coldef2 = new Xamarin.Forms.ColumnDefinition();
                var __coldef3 = new Xamarin.Forms.ColumnDefinition();
                var __boxview = new Xamarin.Forms.BoxView{
                    CornerRadius = new Xamarin.Forms.CornerRadius(8),
                    BackgroundColor = (Xamarin.Forms.Color)FindResource("ObbezoGrey"),
                    Margin = new Xamarin.Forms.Thickness(1, 1, 0, 1)
                };
                var __label1 = new Xamarin.Forms.Label{
                    Style = (Xamarin.Forms.Style)FindResource("LabelWhiteMediumFieldStyle"),
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center
                };
                __label1.SetBinding(Xamarin.Forms.Label.TextProperty, "SequenceNo");
                var __stacklayout1 = new Xamarin.Forms.StackLayout{
                    Orientation = Xamarin.Forms.StackOrientation.Horizontal
                };
                var __label2 = new Xamarin.Forms.Label{
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    Margin = new Xamarin.Forms.Thickness(10, 5, 0, 0),
                    LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation,
                    Style = (Xamarin.Forms.Style)FindResource("LabelFieldValueStyle")
                };
                __label2.SetBinding(Xamarin.Forms.Label.TextProperty, "ID");
                var __label3 = new Xamarin.Forms.Label{
                    Margin = new Xamarin.Forms.Thickness(0, 5, 10, 0),
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.End,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    Style = (Xamarin.Forms.Style)FindResource("LabelGreyFieldStyle")
                };
                __label3.SetBinding(Xamarin.Forms.Label.TextProperty, "DueDate", stringFormat: "{0:dd/MM/yyyy}");
                __label3.SetBinding(Xamarin.Forms.Label.TextColorProperty, "SubOperation.DateBG");
                var __label4 = new Xamarin.Forms.Label{
                    Margin = new Xamarin.Forms.Thickness(10, 0, 10, 0),
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation,
                    Style = (Xamarin.Forms.Style)FindResource("LabelGreyFieldStyle")
                };
                __label4.SetBinding(Xamarin.Forms.Label.TextProperty, "Description");
                __frame.CornerRadius = 8;
                __frame.Margin = new Xamarin.Forms.Thickness(5);
                __frame.Padding = new Xamarin.Forms.Thickness(0);
                __frame.BackgroundColor = Xamarin.Forms.Color.White;
                __frame.OutlineColor = Xamarin.Forms.Color.Gray;
                __frame.HasShadow = false;
                __tapGesture.Tapped += root.SubOperationSelected;
                __frame.GestureRecognizers.Add(__tapGesture);
                __rowdef1.Height = (Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*");
                __grid.RowDefinitions.Add(__rowdef1);
                __rowdef2.Height = (Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*");
                __grid.RowDefinitions.Add(__rowdef2);
                __coldef1.Width = (Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30");
                __grid.ColumnDefinitions.Add(__coldef1);
                __coldef2.Width = (Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*");
                __grid.ColumnDefinitions.Add(__coldef2);
                __coldef3.Width = (Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*");
                __grid.ColumnDefinitions.Add(__coldef3);
                Grid.SetRow(__boxview, 0);
                Grid.SetColumn(__boxview, 0);
                Grid.SetRowSpan(__boxview, 2);
                __grid.Children.Add(__boxview);
                Grid.SetRow(__label1, 0);
                Grid.SetColumn(__label1, 0);
                Grid.SetRowSpan(__label1, 2);
                __grid.Children.Add(__label1);
                Grid.SetRow(__stacklayout1, 0);
                Grid.SetColumn(__stacklayout1, 1);
                Grid.SetColumnSpan(__stacklayout1, 2);
                __stacklayout1.Children.Add(__label2);
                __grid.Children.Add(__stacklayout1);
                Grid.SetRow(__label3, 0);
                Grid.SetColumn(__label3, 2);
                __grid.Children.Add(__label3);
                Grid.SetRow(__label4, 1);
                Grid.SetColumn(__label4, 1);
                Grid.SetColumnSpan(__label4, 2);
                __grid.Children.Add(__label4);
                __frame.SetValue(Xamarin.Forms.ContentView.ContentProperty, __grid);
                return __frame;
            }
            
            private object FindResource(string key) {
                object value;
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}

#pragma warning restore 1591
