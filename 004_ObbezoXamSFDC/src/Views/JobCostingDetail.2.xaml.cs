using Xamarin.Forms;
using Obbezo.Xam.SFDC.ViewModels;

using Obbezo.Xam.SFDC.Controls;
using Syncfusion.XForms.ComboBox;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class JobCostingDetail : ViewPage<JobCostingDetailVM>
    {
        private DataTemplate CreatePhaseTemplate()
        {
            // The factory runs once per realized item, so every card gets its own tap recognizer,
            // frame and labels; shared instances would end up in only one parent.
            return new DataTemplate(() =>
            {
                var tap = new TapGestureRecognizer();
                // The sender is the frame, whose BindingContext is the phase item, so the handler
                // can tell which phase was tapped.
                tap.Tapped += PhaseSelected;

                var frame = new Frame
                {
                    CornerRadius = 8f,
                    Margin = new Thickness(5),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    OutlineColor = Color.Gray,
                    HasShadow = false
                };
                // The tap sits on the frame rather than a label, so the whole card, badge
                // included, responds.
                frame.GestureRecognizers.Add(tap);

                var grid = new Grid { Padding = new Thickness(0) };
                // The single 40-unit row and 40-unit first column make the badge a 40x40 square;
                // the description takes the remaining width.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var badge = new BoxView
                {
                    CornerRadius = new CornerRadius(8),
                    BackgroundColor = (Color)LookupResource("ObbezoGrey"),
                    Margin = new Thickness(1, 1, 0, 1)
                };
                Grid.SetRow(badge, 0);
                Grid.SetColumn(badge, 0);
                // The badge is added before the sequence label so the label draws on top of it.
                grid.Children.Add(badge);

                var sequenceLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0),
                    Style = (Style)LookupResource("LabelWhiteMediumFieldStyle")
                };
                sequenceLabel.SetBinding(Label.TextProperty, "Sequence");
                Grid.SetRow(sequenceLabel, 0);
                Grid.SetColumn(sequenceLabel, 0);
                grid.Children.Add(sequenceLabel);

                var descriptionLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)LookupResource("LabelGreyFieldStyle")
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                Grid.SetRow(descriptionLabel, 0);
                Grid.SetColumn(descriptionLabel, 1);
                grid.Children.Add(descriptionLabel);

                frame.Content = grid;
                return frame;
            });
        }

        private object LookupResource(string key)
        {
            // Page resources win over application resources; a key found in neither makes the
            // application lookup throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
