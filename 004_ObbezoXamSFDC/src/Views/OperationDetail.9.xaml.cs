using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
        public OperationDetail ()
        {
            InitializeComponent ();
        }

        private DataTemplate CreateOperationItemTemplate ()
        {
            // The factory runs once per realised item, so every row gets its own frame and
            // bindings.
            return new DataTemplate (CreateOperationItem);
        }

        private object CreateOperationItem ()
        {
            var frame = new Frame
            {
                CornerRadius = 8f,
                Margin = new Thickness (5),
                Padding = new Thickness (0),
                BackgroundColor = Color.White,
                OutlineColor = Color.Gray,
                HasShadow = false
            };

            var grid = new Grid ();
            // Both rows are fixed at 22 units high, so wrapped text beyond that height is clipped.
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (22) });
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (22) });
            // The fixed 150 and 80 unit columns leave the star column whatever width remains.
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (150) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (80) });

            var woNumberLabel = CreateFieldLabel ("WONumber", new Thickness (5, 0, 5, 0));
            Grid.SetRow (woNumberLabel, 0);
            Grid.SetColumn (woNumberLabel, 0);
            grid.Children.Add (woNumberLabel);

            var idLabel = CreateFieldLabel ("ID", new Thickness (5, 0, 5, 0));
            Grid.SetRow (idLabel, 0);
            Grid.SetColumn (idLabel, 1);
            grid.Children.Add (idLabel);

            // The slight negative top margin pulls the description closer to the first row.
            var detailsLabel = CreateFieldLabel ("OperationDetails", new Thickness (5, -2, 5, 0));
            Grid.SetRow (detailsLabel, 1);
            Grid.SetColumn (detailsLabel, 0);
            // The description spans the first two columns so longer text can wrap under both the
            // works order number and the ID.
            Grid.SetColumnSpan (detailsLabel, 2);
            grid.Children.Add (detailsLabel);

            var qtyEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Placeholder = "0",
                WidthRequest = 50d,
                Keyboard = Keyboard.Numeric,
                FontSize = Device.GetNamedSize (NamedSize.Large, typeof (Entry)),
                HorizontalTextAlignment = TextAlignment.Center
            };
            qtyEntry.SetBinding (Entry.TextProperty, "QtyToComplete");
            // Without the key the entry keeps the platform default text colour instead of failing.
            if (FindResource ("ObbezoGrey") is Color greyColor)
                qtyEntry.TextColor = greyColor;
            Grid.SetRow (qtyEntry, 0);
            Grid.SetColumn (qtyEntry, 2);
            // The quantity entry spans both rows so it sits vertically centred beside the two
            // lines of text.
            Grid.SetRowSpan (qtyEntry, 2);
            grid.Children.Add (qtyEntry);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Labels bind to the item's binding context by property path, so each row shows the fields
        /// of its own operation.
        /// </summary>
        private Label CreateFieldLabel (string path, Thickness margin)
        {
            var label = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Style = FindResource ("LabelGreyFieldStyle") as Style,
                Margin = margin,
                VerticalOptions = LayoutOptions.Start
            };
            label.SetBinding (Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// Page resources are looked up before application resources, so a page-level key overrides
        /// an application-wide one. Returns null when neither has the key.
        /// </summary>
        private object FindResource (string key)
        {
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
                return value;
            return null;
        }
    }
}
