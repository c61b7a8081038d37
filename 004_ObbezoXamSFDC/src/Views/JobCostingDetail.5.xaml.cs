using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.ViewModels;
using Obbezo.Xam.SFDC.Controls;
using System.ComponentModel;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class JobCostingDetail : ViewPage<JobCostingDetailVM>
    {
        private sealed partial class cp
        {
            /// <summary>
            /// Builds one operation card: a Frame around a 2-row, 3-column grid. The grey bar and
            /// sequence number span both rows of a fixed 30-unit first column, and the other two
            /// columns split the remaining width evenly.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Xamarin.Forms.TapGestureRecognizer tapGestureRecognizer;
                Xamarin.Forms.RowDefinition rowDefinition;
                Xamarin.Forms.RowDefinition rowDefinition1;
                Xamarin.Forms.ColumnDefinition columnDefinition;
                Xamarin.Forms.ColumnDefinition columnDefinition1;
                Xamarin.Forms.ColumnDefinition columnDefinition2;
                Xamarin.Forms.BoxView boxView;
                Xamarin.Forms.Label label;
                Xamarin.Forms.Label label1;
                Xamarin.Forms.StackLayout stackLayout;
                Xamarin.Forms.Label label2;
                Xamarin.Forms.Label label3;
                Xamarin.Forms.Grid grid;
                Xamarin.Forms.Frame frame;
                frame = new Xamarin.Forms.Frame();
                frame.CornerRadius = 8f;
                frame.Margin = new Xamarin.Forms.Thickness(5d);
                frame.Padding = new Xamarin.Forms.Thickness(0d);
                frame.BackgroundColor = Xamarin.Forms.Color.White;
                frame.OutlineColor = Xamarin.Forms.Color.Gray;
                frame.HasShadow = false;
                tapGestureRecognizer = new Xamarin.Forms.TapGestureRecognizer();
                // The handler comes from root, so every card built from this template raises the
                // same selection handler. The tapped card's binding context is what tells
                // operations apart.
                tapGestureRecognizer.Tapped += new System.EventHandler(root.OperationHeaderSelected);
                frame.GestureRecognizers.Add(tapGestureRecognizer);
                grid = new Xamarin.Forms.Grid();
                grid.Padding = new Xamarin.Forms.Thickness(0d);
                rowDefinition = new Xamarin.Forms.RowDefinition();
                rowDefinition.Height = new Xamarin.Forms.GridLength(1d, Xamarin.Forms.GridUnitType.Star);
                grid.RowDefinitions.Add(rowDefinition);
                rowDefinition1 = new Xamarin.Forms.RowDefinition();
                rowDefinition1.Height = new Xamarin.Forms.GridLength(1d, Xamarin.Forms.GridUnitType.Star);
                grid.RowDefinitions.Add(rowDefinition1);
                columnDefinition = new Xamarin.Forms.ColumnDefinition();
                columnDefinition.Width = new Xamarin.Forms.GridLength(30d);
                grid.ColumnDefinitions.Add(columnDefinition);
                columnDefinition1 = new Xamarin.Forms.ColumnDefinition();
                columnDefinition1.Width = new Xamarin.Forms.GridLength(1d, Xamarin.Forms.GridUnitType.Star);
                grid.ColumnDefinitions.Add(columnDefinition1);
                columnDefinition2 = new Xamarin.Forms.ColumnDefinition();
                columnDefinition2.Width = new Xamarin.Forms.GridLength(1d, Xamarin.Forms.GridUnitType.Star);
                grid.ColumnDefinitions.Add(columnDefinition2);
                boxView = new Xamarin.Forms.BoxView();
                boxView.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                boxView.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                boxView.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 2);
                boxView.CornerRadius = new Xamarin.Forms.CornerRadius(8d);
                // The cast fails if the resource under this key is not a Color. It throws if the
                // key is missing from the application resources as well.
                boxView.BackgroundColor = (Xamarin.Forms.Color)FindResource("ObbezoGrey");
                // The right margin of zero lets the bar meet the content column. The one-unit
                // margins elsewhere keep it inside the frame's 8-unit rounded corners.
                boxView.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(1d, 1d, 0d, 1d));
                grid.Children.Add(boxView);
                label = new Xamarin.Forms.Label();
                label.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                label.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                label.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 2);
                // This label shares the bar's cell and row span and is added after it, so it is
                // drawn on top of the bar and centred on it.
                label.SetBinding(Xamarin.Forms.Label.TextProperty, "SequenceNo");
                label.Style = (Xamarin.Forms.Style)FindResource("LabelWhiteMediumFieldStyle");
                label.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                label.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                grid.Children.Add(label);
                stackLayout = new Xamarin.Forms.StackLayout();
                stackLayout.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                stackLayout.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                // The stack spans both content columns in row 0, and the due date label sits in
                // column 2 of that row. A long ID can therefore run under the date unless tail
                // truncation cuts it short first.
                stackLayout.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                stackLayout.Orientation = Xamarin.Forms.StackOrientation.Horizontal;
                label1 = new Xamarin.Forms.Label();
                label1.SetBinding(Xamarin.Forms.Label.TextProperty, "ID");
                label1.Style = (Xamarin.Forms.Style)FindResource("LabelFieldValueStyle");
                label1.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
                label1.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                label1.Margin = new Xamarin.Forms.Thickness(10d, 5d, 0d, 0d);
                label1.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
                stackLayout.Children.Add(label1);
                grid.Children.Add(stackLayout);
                label2 = new Xamarin.Forms.Label();
                label2.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                label2.SetValue(Xamarin.Forms.Grid.ColumnProperty, 2);
                // The format applies only to the text. The colour on the next binding comes from a
                // different path.
                label2.SetBinding(Xamarin.Forms.Label.TextProperty, "DueDate", stringFormat: "{0:dd/MM/yyyy}");
                label2.Style = (Xamarin.Forms.Style)FindResource("LabelGreyFieldStyle");
                // This path is resolved against each card's binding context. It needs an
                // OperationHeader property there, unlike the sibling bindings, which read
                // SequenceNo, ID, DueDate and Description directly.
                label2.SetBinding(Xamarin.Forms.Label.TextColorProperty, "OperationHeader.DateBG");
                label2.HorizontalOptions = Xamarin.Forms.LayoutOptions.End;
                label2.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                // The right margin of 10 matches the description's right margin, so the date and
                // description line up on the right edge.
                label2.Margin = new Xamarin.Forms.Thickness(0d, 5d, 10d, 0d);
                grid.Children.Add(label2);
                label3 = new Xamarin.Forms.Label();
                label3.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
                label3.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                label3.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                label3.SetBinding(Xamarin.Forms.Label.TextProperty, "Description");
                label3.Style = (Xamarin.Forms.Style)FindResource("LabelGreyFieldStyle");
                label3.Margin = new Xamarin.Forms.Thickness(10d, 0d, 10d, 0d);
                label3.HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand;
                label3.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                label3.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
                grid.Children.Add(label3);
                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Looks up a key in the Resources of each VisualElement in parentValues, in the order
            /// given, and returns the first match. It falls back to the application resources when
            /// parentValues is null or holds no match.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Non-visual parents and elements with no resource dictionary are skipped
                        // rather than failing.
                        if (parent is Xamarin.Forms.VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                // The Resources indexer throws if the key is absent. This also fails when
                // Application.Current is null, so cards must be built once the application exists.
                return Xamarin.Forms.Application.Current.Resources[key];
            }
        }
    }
}
