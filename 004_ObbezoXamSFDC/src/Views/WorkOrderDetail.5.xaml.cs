namespace Obbezo.Xam.SFDC.Views {
    
    
    public partial class WorkOrderDetail : Controls.ViewPage<ViewModels.WorkOrderDetailVM>, Classses.IScanHandler {

        private sealed partial class em {

            /// <summary>
            /// Builds one operation card as a Frame around a 3x3 Grid. Row 0 holds the sequence
            /// number, ID and due date, row 1 the details across all columns, and row 2 the two
            /// progress bars. All values come from bindings on the item's BindingContext, so one
            /// template serves every operation.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Frame frame = new global::Xamarin.Forms.Frame();
                frame.CornerRadius = 4F;
                frame.Padding = new global::Xamarin.Forms.Thickness(0D);
                frame.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "OperationTypeBG");
                frame.SetBinding(global::Xamarin.Forms.Frame.OutlineColorProperty, "OperationTypeBorderColour");
                frame.HasShadow = false;
                global::Xamarin.Forms.TapGestureRecognizer tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
                // The handler belongs to the page (root), not to the card, so every card shares
                // one FrameSelected handler. The tapped Frame arrives as the sender.
                tapGestureRecognizer.Tapped += new global::System.EventHandler(this.root.FrameSelected);
                frame.GestureRecognizers.Add(tapGestureRecognizer);

                // The outer margin is chosen by platform and then by idiom. Phones get 2 on each
                // side and tablets 5. Only the WinPhone branch sets a Desktop value. On Android or
                // iOS, an idiom other than Phone or Tablet falls back to the OnIdiom default,
                // which is an empty Thickness.
                global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness> onIdiom = new global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness>();
                onIdiom.Phone = new global::Xamarin.Forms.Thickness(2D);
                onIdiom.Tablet = new global::Xamarin.Forms.Thickness(5D);
                onIdiom.Desktop = new global::Xamarin.Forms.Thickness(5D);
                global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness> onIdiom1 = new global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness>();
                onIdiom1.Phone = new global::Xamarin.Forms.Thickness(2D);
                onIdiom1.Tablet = new global::Xamarin.Forms.Thickness(5D);
                global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness> onIdiom2 = new global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.Thickness>();
                onIdiom2.Phone = new global::Xamarin.Forms.Thickness(2D);
                onIdiom2.Tablet = new global::Xamarin.Forms.Thickness(5D);
                global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.Thickness> onPlatform = new global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.Thickness>();
                onPlatform.WinPhone = onIdiom;
                onPlatform.Android = onIdiom1;
                onPlatform.iOS = onIdiom2;
                // Assigning OnPlatform to a Thickness property relies on its implicit conversion,
                // which resolves the value once for the running platform.
                frame.Margin = onPlatform;

                global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
                grid.Padding = new global::Xamarin.Forms.Thickness(0D);
                // Fixed row heights of 30 and 25 leave the rest for the progress row. The first
                // column is 30 wide to match the square status block, and the date column is a
                // fixed 100. Longer text in rows 0 and 1 is cut off by TailTruncation rather than
                // wrapping.
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(30D) });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(25D) });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Star });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(30D) });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(100D) });

                global::Xamarin.Forms.BoxView boxView = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.Grid.SetRow(boxView, 0);
                global::Xamarin.Forms.Grid.SetColumn(boxView, 0);
                global::Xamarin.Forms.Grid.SetRowSpan(boxView, 1);
                boxView.CornerRadius = new global::Xamarin.Forms.CornerRadius(4D);
                boxView.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "OperationStatusBG");
                // No right margin lets the status block run flush into the ID column. The 1-unit
                // margins elsewhere keep its rounded corners inside the frame's 4-radius corners.
                boxView.Margin = new global::Xamarin.Forms.Thickness(1D, 1D, 0D, 1D);
                grid.Children.Add(boxView);

                // Added after boxView in the same cell, so it is drawn on top of it. Children
                // later in the Grid are drawn above earlier ones.
                global::Xamarin.Forms.Label label = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label, 0);
                global::Xamarin.Forms.Grid.SetColumn(label, 0);
                label.SetBinding(global::Xamarin.Forms.Label.TextProperty, "SequenceNo");
                label.Style = this.FindStyle("LabelWhiteMediumFieldStyle");
                label.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                grid.Children.Add(label);

                global::Xamarin.Forms.Label label1 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label1, 0);
                global::Xamarin.Forms.Grid.SetColumn(label1, 1);
                label1.SetBinding(global::Xamarin.Forms.Label.TextProperty, "ID");
                label1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label1.Margin = new global::Xamarin.Forms.Thickness(10D, 5D, 0D, 0D);
                label1.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                label1.Style = this.FindStyle("LabelFieldValueStyle");
                grid.Children.Add(label1);

                global::Xamarin.Forms.Label label2 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label2, 0);
                global::Xamarin.Forms.Grid.SetColumn(label2, 2);
                // The format is fixed as day/month/year, whatever the device culture. For example,
                // 5 March 2024 shows as 05/03/2024.
                label2.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("DueDate", stringFormat: "{0:dd/MM/yyyy}"));
                label2.Margin = new global::Xamarin.Forms.Thickness(0D, 5D, 10D, 0D);
                label2.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End;
                label2.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label2.Style = this.FindStyle("LabelGreyFieldStyle");
                // This is set after Style, so the bound colour replaces any TextColor set by
                // LabelGreyFieldStyle.
                label2.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, "DateBG");
                grid.Children.Add(label2);

                global::Xamarin.Forms.Label label3 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label3, 1);
                global::Xamarin.Forms.Grid.SetColumn(label3, 0);
                global::Xamarin.Forms.Grid.SetColumnSpan(label3, 3);
                label3.SetBinding(global::Xamarin.Forms.Label.TextProperty, "OperationDetails");
                label3.Margin = new global::Xamarin.Forms.Thickness(10D, 0D, 10D, 0D);
                label3.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label3.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label3.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                // Style is assigned after the margin and options. Values set directly on the label
                // take priority over Style setters either way.
                label3.Style = this.FindStyle("LabelGreyFieldStyle");
                grid.Children.Add(label3);

                global::Xamarin.Forms.StackLayout progressOuterLayout = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Grid.SetRow(progressOuterLayout, 2);
                global::Xamarin.Forms.Grid.SetColumn(progressOuterLayout, 0);
                global::Xamarin.Forms.Grid.SetColumnSpan(progressOuterLayout, 3);

                global::Xamarin.Forms.StackLayout progressRowLayout = new global::Xamarin.Forms.StackLayout();
                progressRowLayout.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;
                progressRowLayout.Margin = new global::Xamarin.Forms.Thickness(10D, 0D, 10D, 10D);

                global::Xamarin.Forms.StackLayout operationsLayout = new global::Xamarin.Forms.StackLayout();
                // Both progress columns use FillAndExpand in a horizontal stack, so they share the
                // width equally.
                operationsLayout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;

                global::Xamarin.Forms.Label label4 = new global::Xamarin.Forms.Label();
                label4.SetBinding(global::Xamarin.Forms.Label.TextProperty, "OperationsCompletedCount");
                label4.Margin = new global::Xamarin.Forms.Thickness(0D);
                label4.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label4.VerticalOptions = global::Xamarin.Forms.LayoutOptions.End;
                label4.Style = this.FindStyle("LabelFieldValueStyle");
                operationsLayout.Children.Add(label4);

                // The bar and its percentage label share cell 0,0 of this grid, so the text sits
                // over the bar. The label is added second so it is drawn on top. Both use
                // VerticalOptions Start so they line up with the 25-high track.
                global::Xamarin.Forms.Grid operationsGrid = new global::Xamarin.Forms.Grid();

                global::Syncfusion.XForms.ProgressBar.SfLinearProgressBar sfLinearProgressBar = new global::Syncfusion.XForms.ProgressBar.SfLinearProgressBar();
                global::Xamarin.Forms.Grid.SetRow(sfLinearProgressBar, 0);
                global::Xamarin.Forms.Grid.SetColumn(sfLinearProgressBar, 0);
                sfLinearProgressBar.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                sfLinearProgressBar.Margin = new global::Xamarin.Forms.Thickness(0D);
                // The percentage is bound both here and to the label text, so the same number
                // drives both. The default Syncfusion range is 0 to 100, so a value of 45 fills
                // the bar 45% and shows as "45%".
                sfLinearProgressBar.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.ProgressProperty, "OperationsCompletePercent");
                sfLinearProgressBar.TrackHeight = 25D;
                sfLinearProgressBar.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.ProgressColorProperty, "QuantityPercentageBG");
                // A corner radius of 12 on a 25-high track makes the ends almost fully round. The
                // label's "{0}%" format prints the value as-is, so a fraction such as 33.333 shows
                // all its digits.
                sfLinearProgressBar.CornerRadius = 12D;
                // Both bars bind the same TrackColourBG, so the unfilled part looks the same in
                // both.
                sfLinearProgressBar.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.TrackColorProperty, "TrackColourBG");
                operationsGrid.Children.Add(sfLinearProgressBar);

                global::Xamarin.Forms.Label label5 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label5, 0);
                global::Xamarin.Forms.Grid.SetColumn(label5, 0);
                label5.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label5.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label5.Margin = new global::Xamarin.Forms.Thickness(0D);
                label5.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                label5.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("OperationsCompletePercent", stringFormat: "{0}%"));
                label5.Style = this.FindStyle("LabelFieldValueStyle");
                operationsGrid.Children.Add(label5);

                operationsLayout.Children.Add(operationsGrid);
                progressRowLayout.Children.Add(operationsLayout);

                global::Xamarin.Forms.StackLayout hoursLayout = new global::Xamarin.Forms.StackLayout();
                hoursLayout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;

                global::Xamarin.Forms.Label label6 = new global::Xamarin.Forms.Label();
                label6.SetBinding(global::Xamarin.Forms.Label.TextProperty, "HoursCompletedCount");
                label6.Margin = new global::Xamarin.Forms.Thickness(0D);
                label6.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label6.VerticalOptions = global::Xamarin.Forms.LayoutOptions.End;
                label6.Style = this.FindStyle("LabelFieldValueStyle");
                hoursLayout.Children.Add(label6);

                global::Xamarin.Forms.Grid hoursGrid = new global::Xamarin.Forms.Grid();

                global::Syncfusion.XForms.ProgressBar.SfLinearProgressBar sfLinearProgressBar1 = new global::Syncfusion.XForms.ProgressBar.SfLinearProgressBar();
                global::Xamarin.Forms.Grid.SetRow(sfLinearProgressBar1, 0);
                global::Xamarin.Forms.Grid.SetColumn(sfLinearProgressBar1, 0);
                sfLinearProgressBar1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                sfLinearProgressBar1.Margin = new global::Xamarin.Forms.Thickness(0D);
                // Same layout as the operations bar, bound to hours instead. Keep the two in step
                // when changing sizes.
                sfLinearProgressBar1.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.ProgressProperty, "HoursPercent");
                sfLinearProgressBar1.TrackHeight = 25D;
                sfLinearProgressBar1.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.ProgressColorProperty, "HoursPercentBG");
                sfLinearProgressBar1.CornerRadius = 12D;
                sfLinearProgressBar1.SetBinding(global::Syncfusion.XForms.ProgressBar.ProgressBarBase.TrackColorProperty, "TrackColourBG");
                hoursGrid.Children.Add(sfLinearProgressBar1);

                global::Xamarin.Forms.Label label7 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label7, 0);
                global::Xamarin.Forms.Grid.SetColumn(label7, 0);
                label7.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label7.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label7.Margin = new global::Xamarin.Forms.Thickness(0D);
                label7.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                label7.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("HoursPercent", stringFormat: "{0}%"));
                label7.Style = this.FindStyle("LabelFieldValueStyle");
                hoursGrid.Children.Add(label7);

                hoursLayout.Children.Add(hoursGrid);
                progressRowLayout.Children.Add(hoursLayout);
                progressOuterLayout.Children.Add(progressRowLayout);
                grid.Children.Add(progressOuterLayout);
                // The frame has zero padding, so the grid reaches the frame's edge. The space
                // between cards comes from the frame's margin, not from its padding.
                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Finds a named Style the way a StaticResource lookup does. It searches the enclosing
            /// elements in parentValues order, nearest first, then the application resources. A
            /// missing key throws KeyNotFoundException instead of returning null, so a renamed
            /// style fails the first time a card is built rather than leaving a label unstyled.
            /// </summary>
            private global::Xamarin.Forms.Style FindStyle(string key) {
                object value;
                foreach (object parent in this.parentValues) {
                    global::Xamarin.Forms.IResourcesProvider provider = parent as global::Xamarin.Forms.IResourcesProvider;
                    // IsResourcesCreated is checked first so that a parent with no resources is
                    // skipped without reading its Resources property.
                    if (provider != null && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out value)) {
                        // A direct cast, so a key that names something other than a Style throws
                        // InvalidCastException.
                        return (global::Xamarin.Forms.Style)value;
                    }
                }
                global::Xamarin.Forms.Application application = global::Xamarin.Forms.Application.Current;
                if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out value)) {
                    return (global::Xamarin.Forms.Style)value;
                }
                throw new global::System.Collections.Generic.KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
