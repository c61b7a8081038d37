namespace Obbezo.Xam.SFDC.Views {
    using Syncfusion.XForms.ProgressBar;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class MultiStart : global::Obbezo.Xam.SFDC.Controls.ViewPage<global::Obbezo.Xam.SFDC.ViewModels.MultiStartVM>, global::Obbezo.Xam.SFDC.Classses.IScanHandler {

        private sealed partial class dd {

            internal object LoadDataTemplate() {
                var frame = new Frame();
                var grid = new Grid();

                frame.SetValue(Grid.RowProperty, 3);
                frame.SetValue(Grid.ColumnProperty, 1);
                frame.SetValue(Grid.ColumnSpanProperty, 2);
                frame.CornerRadius = 8f;
                frame.Margin = new Thickness(5, 0, 5, 2);
                frame.Padding = new Thickness(0);
                frame.BackgroundColor = Color.White;
                frame.SetValue(Frame.OutlineColorProperty, Color.Gray);
                frame.HasShadow = false;

                grid.Padding = new Thickness(0);
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("27") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("45") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("5") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

                var statusButton = new Button();
                statusButton.SetValue(Grid.RowProperty, 0);
                statusButton.SetValue(Grid.ColumnProperty, 0);
                statusButton.SetValue(Grid.RowSpanProperty, 5);
                statusButton.CornerRadius = 8;
                statusButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("OperationStatusBG"));
                statusButton.Margin = new Thickness(1, 2, 0, 0);
                grid.Children.Add(statusButton);

                var sequenceNoLbl = new Label();
                sequenceNoLbl.SetValue(Grid.RowProperty, 0);
                sequenceNoLbl.SetValue(Grid.ColumnProperty, 0);
                sequenceNoLbl.SetValue(Grid.RowSpanProperty, 2);
                sequenceNoLbl.SetBinding(Label.TextProperty, new Binding("SequenceNo"));
                sequenceNoLbl.Style = (Style)FindResource("LabelWhiteMediumFieldStyle");
                sequenceNoLbl.HorizontalOptions = LayoutOptions.Center;
                sequenceNoLbl.VerticalOptions = LayoutOptions.Center;
                grid.Children.Add(sequenceNoLbl);

                var operationIdLbl = new Label();
                operationIdLbl.SetValue(Grid.RowProperty, 0);
                operationIdLbl.SetValue(Grid.ColumnProperty, 1);
                operationIdLbl.SetValue(Grid.ColumnSpanProperty, 2);
                operationIdLbl.SetBinding(Label.TextProperty, new Binding("ID"));
                operationIdLbl.HorizontalOptions = LayoutOptions.Start;
                operationIdLbl.VerticalOptions = LayoutOptions.Center;
                operationIdLbl.Margin = new Thickness(10, 5, 0, 0);
                operationIdLbl.LineBreakMode = LineBreakMode.TailTruncation;
                operationIdLbl.Style = (Style)FindResource("LabelFieldValueStyle");
                grid.Children.Add(operationIdLbl);

                var dueDateLbl = new Label();
                dueDateLbl.SetValue(Grid.RowProperty, 0);
                dueDateLbl.SetValue(Grid.ColumnProperty, 2);
                dueDateLbl.SetBinding(Label.TextProperty, new Binding("DueDate", stringFormat: "{0:dd/MM/yyyy}"));
                dueDateLbl.Margin = new Thickness(0, 5, 10, 0);
                dueDateLbl.HorizontalOptions = LayoutOptions.End;
                dueDateLbl.VerticalOptions = LayoutOptions.Center;
                dueDateLbl.Style = (Style)FindResource("LabelGreyFieldStyle");
                grid.Children.Add(dueDateLbl);

                var operationDetailsLbl = new Label();
                operationDetailsLbl.SetValue(Grid.RowProperty, 1);
                operationDetailsLbl.SetValue(Grid.ColumnProperty, 1);
                operationDetailsLbl.SetValue(Grid.ColumnSpanProperty, 2);
                operationDetailsLbl.SetBinding(Label.TextProperty, new Binding("OperationDetails"));
                operationDetailsLbl.Margin = new Thickness(10, 0, 10, 0);
                operationDetailsLbl.HorizontalOptions = LayoutOptions.Start;
                operationDetailsLbl.VerticalOptions = LayoutOptions.Center;
                operationDetailsLbl.LineBreakMode = LineBreakMode.TailTruncation;
                operationDetailsLbl.Style = (Style)FindResource("LabelGreyFieldStyle");
                grid.Children.Add(operationDetailsLbl);

                var runningMachineLbl = new Label();
                runningMachineLbl.SetValue(Grid.RowProperty, 2);
                runningMachineLbl.SetValue(Grid.ColumnProperty, 1);
                runningMachineLbl.SetValue(Grid.ColumnSpanProperty, 2);
                runningMachineLbl.SetBinding(Label.TextProperty, new Binding("MachineReference", stringFormat: "Running Machine: {0}"));
                runningMachineLbl.Margin = new Thickness(10, 0, 10, 0);
                runningMachineLbl.HorizontalOptions = LayoutOptions.Start;
                runningMachineLbl.VerticalOptions = LayoutOptions.Center;
                runningMachineLbl.LineBreakMode = LineBreakMode.TailTruncation;
                runningMachineLbl.Style = (Style)FindResource("LabelGreyFieldStyle");
                grid.Children.Add(runningMachineLbl);

                var operationsCompletedLbl = new Label();
                operationsCompletedLbl.SetValue(Grid.RowProperty, 3);
                operationsCompletedLbl.SetValue(Grid.ColumnProperty, 1);
                operationsCompletedLbl.SetBinding(Label.TextProperty, new Binding("OperationsCompletedCount"));
                operationsCompletedLbl.Margin = new Thickness(0);
                operationsCompletedLbl.HorizontalOptions = LayoutOptions.Center;
                operationsCompletedLbl.VerticalOptions = LayoutOptions.End;
                operationsCompletedLbl.Style = (Style)FindResource("LabelFieldValueStyle");
                grid.Children.Add(operationsCompletedLbl);

                var hoursCompletedLbl = new Label();
                hoursCompletedLbl.SetValue(Grid.RowProperty, 3);
                hoursCompletedLbl.SetValue(Grid.ColumnProperty, 2);
                hoursCompletedLbl.SetBinding(Label.TextProperty, new Binding("HoursCompletedCount"));
                hoursCompletedLbl.Margin = new Thickness(0);
                hoursCompletedLbl.HorizontalOptions = LayoutOptions.Center;
                hoursCompletedLbl.VerticalOptions = LayoutOptions.End;
                hoursCompletedLbl.Style = (Style)FindResource("LabelFieldValueStyle");
                grid.Children.Add(hoursCompletedLbl);

                var operationsProgressBar = new SfLinearProgressBar();
                operationsProgressBar.SetValue(Grid.RowProperty, 4);
                operationsProgressBar.SetValue(Grid.ColumnProperty, 1);
                operationsProgressBar.HorizontalOptions = LayoutOptions.Center;
                operationsProgressBar.VerticalOptions = LayoutOptions.Start;
                operationsProgressBar.Margin = new Thickness(10, 0, 15, 0);
                operationsProgressBar.SetBinding(ProgressBarBase.ProgressProperty, new Binding("OperationsCompletePercent"));
                operationsProgressBar.SetValue(SfLinearProgressBar.TrackHeightProperty, 22d);
                operationsProgressBar.ProgressColor = (Color)FindResource("ObbezoBlue");
                operationsProgressBar.SetValue(SfLinearProgressBar.CornerRadiusProperty, 4d);
                grid.Children.Add(operationsProgressBar);

                var hoursProgressBar = new SfLinearProgressBar();
                hoursProgressBar.SetValue(Grid.RowProperty, 4);
                hoursProgressBar.SetValue(Grid.ColumnProperty, 2);
                hoursProgressBar.HorizontalOptions = LayoutOptions.Center;
                hoursProgressBar.VerticalOptions = LayoutOptions.Start;
                hoursProgressBar.Margin = new Thickness(15, 0, 10, 0);
                hoursProgressBar.SetBinding(ProgressBarBase.ProgressProperty, new Binding("HoursPercent"));
                hoursProgressBar.SetValue(SfLinearProgressBar.TrackHeightProperty, 22d);
                hoursProgressBar.ProgressColor = (Color)FindResource("ObbezoGreen");
                hoursProgressBar.SetValue(SfLinearProgressBar.CornerRadiusProperty, 4d);
                grid.Children.Add(hoursProgressBar);

                var operationsPercentLbl = new Label();
                operationsPercentLbl.SetValue(Grid.RowProperty, 4);
                operationsPercentLbl.SetValue(Grid.ColumnProperty, 1);
                operationsPercentLbl.HorizontalOptions = LayoutOptions.Center;
                operationsPercentLbl.VerticalOptions = LayoutOptions.Start;
                operationsPercentLbl.Margin = new Thickness(0, -2, 0, 0);
                operationsPercentLbl.SetBinding(Label.TextProperty, new Binding("OperationsCompletePercent", stringFormat: "{0}%"));
                operationsPercentLbl.Style = (Style)FindResource("LabelFieldValueStyle");
                grid.Children.Add(operationsPercentLbl);

                var hoursPercentLbl = new Label();
                hoursPercentLbl.SetValue(Grid.RowProperty, 4);
                hoursPercentLbl.SetValue(Grid.ColumnProperty, 2);
                hoursPercentLbl.HorizontalOptions = LayoutOptions.Center;
                hoursPercentLbl.VerticalOptions = LayoutOptions.Start;
                hoursPercentLbl.Margin = new Thickness(0, -2, 0, 0);
                hoursPercentLbl.SetBinding(Label.TextProperty, new Binding("HoursPercent", stringFormat: "{0}%"));
                hoursPercentLbl.Style = (Style)FindResource("LabelFieldValueStyle");
                grid.Children.Add(hoursPercentLbl);

                frame.Content = grid;
                return frame;
            }

            private object FindResource(string key) {
                foreach (var parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                throw new XamlParseException($"StaticResource not found for key {key}");
            }
        }
    }
}
