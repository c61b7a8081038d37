/*
 * Builds, in code, a page that lists an appointment's equipment grouped by sublocation, with a
 * search box, a switch to hide reported items, pull-to-refresh, an add button and, in picker mode,
 * a "No Association" button. The parameterless constructor creates the whole view tree with
 * path-only bindings, and the public constructor then sets a view model from the container's
 * factory as binding context, so every binding resolves against it. Each appearance reloads that
 * view model's data. Size changes are recorded on the main thread into shared width, height and
 * orientation fields.
 */
using Autofac;
using Obbezo.Xam.SM.Behaviours;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Converters;
using Xamarin.Forms;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using SignaturePad.Forms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SM.ViewModels;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaseEquipmentPage : SMContentPage
    {
        private CaseEquipmentPage myPage;
        private SiGroupedListView equipList;

        /// <summary>
        /// Path-based bindings made here stay unresolved until a binding context is assigned, which
        /// the other constructor does right after this one returns.
        /// </summary>
        public CaseEquipmentPage()
            : base()
        {
            InitializeComponent();
        }

        private CaseEquipmentVM ViewModel;

        /// <summary>
        /// Lists the appointment's equipment. With a selection handler the page is a picker: a
        /// tapped item (or null for "No Association") goes to the handler.
        /// </summary>
        public CaseEquipmentPage(CaseAppointment app, Action<AppointmentEquipment> selectionHandler)
            : this()
        {
            // The `as` cast passes null to the factory when the appointment is not a
            // WorkAppointment. A single assignment keeps ViewModel and BindingContext the same
            // object, which OnAppearing relies on.
            BindingContext = ViewModel = AppContainer.Container.Resolve<CaseEquipmentVM.Factory>()(app as WorkAppointment, selectionHandler);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Reloads on every appearance, so reports made on the pages opened from here show.
            await ViewModel.LoadData(true);
        }

        /// <summary>
        /// Builds the header shown above each sublocation's equipment.
        /// </summary>
        private object LoadGroupHeaderTemplate()
        {
            // The page dictionary holds only the two converters, so this style key falls through
            // FindResource to the application resources.
            var header = new Label { Margin = new Thickness(10, 5), Style = (Style)FindResource("LabelListViewGroupHeader") };
            // Group headers bind against each group object in ListItems, not against the view
            // model.
            header.SetBinding(Label.TextProperty, "Sublocation");
            return new ViewCell { View = header };
        }

        private void InitializeComponent()
        {
            myPage = this;

            Resources = new ResourceDictionary
            {
                { "cnvImageSource", new EquipmentImageConverter() },
                { "cnvImageColorSource", new EquipmentImageColorConverter() }
            };

            this.SetBinding(TitleProperty, "Title");

            var scanItem = new ToolbarItem
            {
                Name = "Scan",
                Order = ToolbarItemOrder.Primary,
                Icon = "barcodescan.png",
                Text = "Scan",
                Priority = 0
            };
            scanItem.SetBinding(MenuItem.CommandProperty, "ScanCommand");
            ToolbarItems.Add(scanItem);

            var container = new StackLayout();

            var searchEntry = new Entry { Placeholder = "Search..." };
            searchEntry.SetBinding(Entry.TextProperty, "FilterText");
            container.Children.Add(searchEntry);

            var hideReportedLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

            var hideReportedSwitch = new Switch { HorizontalOptions = LayoutOptions.Start };
            hideReportedSwitch.SetBinding(Switch.IsToggledProperty, "HideReported");
            hideReportedLayout.Children.Add(hideReportedSwitch);

            hideReportedLayout.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = "Hide Reported Equipment",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            });
            container.Children.Add(hideReportedLayout);

            var absoluteLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            equipList = new SiGroupedListView
            {
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                IsPullToRefreshEnabled = true
            };
            equipList.StyleId = "equipList";
            AbsoluteLayout.SetLayoutFlags(equipList, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(equipList, new Rectangle(0d, 0d, 1d, 1d));
            equipList.SetBinding(ListView.IsRefreshingProperty, "IsBusy");
            equipList.SetBinding(ListView.ItemsSourceProperty, "ListItems");
            equipList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            equipList.SetValue(SiGroupedListView.NoItemsTextProperty, "No items require reporting.");
            equipList.Behaviors.Add(new ListViewDeselectBehavior());
            equipList.GroupHeaderTemplate = new DataTemplate(LoadGroupHeaderTemplate);
            equipList.ItemTemplate = new DataTemplate(LoadEquipmentTemplate);
            absoluteLayout.Children.Add(equipList);

            var addButton = new ObbezoFAB();
            addButton.SetBinding(Button.CommandProperty, "AddEquipmentCommand");
            AbsoluteLayout.SetLayoutFlags(addButton, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(addButton, new Rectangle(1d, 1d, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            addButton.ButtonColor = (Color)Application.Current.Resources["ObbezoRed"];
            addButton.SetBinding(IsVisibleProperty, "AllowEquipmentChanges");
            addButton.Image = "fab_plus.png";
            absoluteLayout.Children.Add(addButton);

            container.Children.Add(absoluteLayout);

            var noAssociationButton = new Button
            {
                Text = "No Association",
                VerticalOptions = LayoutOptions.End
            };
            noAssociationButton.SetBinding(IsVisibleProperty, "IsSelection");
            noAssociationButton.SetBinding(Button.CommandProperty, "SelectNoEquipmentCommand");
            container.Children.Add(noAssociationButton);

            var baseView = new SMBaseView { ContainerContent = container };
            Content = baseView;
        }
        /// <summary>
        /// Yields null whenever the binding context is not an AppointmentEquipment.
        /// </summary>
        private AppointmentEquipment CurrentEquipment => this.BindingContext as AppointmentEquipment;

        /// <summary>
        /// Last size passed to UpdateOrientation; both start at 0 until the first size change.
        /// </summary>
        private double PageWidth;
        private double PageHeight;
        /// <summary>
        /// 0 means portrait (width less than height), 1 otherwise.
        /// </summary>
        private int CurrentPageOrientation = 0;


        /// <summary>
        /// Updates the current orientation.
        /// </summary>
        /// <param name="width">Page width.</param>
        /// <param name="height">Page height.</param>
        private void UpdateOrientation(double width, double height)
        {
            // Recomputes only when the size differs from the stored one. For example, 400x800
            // gives 0, 800x400 gives 1, and a square 500x500 gives 1 because width is not less
            // than height.
            if (width != PageWidth || height != PageHeight)
            {
                PageWidth = width;
                PageHeight = height;

                CurrentPageOrientation = PageWidth < PageHeight ? 0 : 1;
            }
        }

        /// <summary>
        /// Determines whether the width is valid.
        /// </summary>
        /// <returns>The width is valid.</returns>
        bool IsWidthValid()
        {
            bool isValid = false;

            // True when no size is stored yet, or when the flag agrees with the stored dimensions.
            // With 400x800 and flag 0 the result is true.
            isValid = ((PageWidth == 0 || PageHeight == 0) || (CurrentPageOrientation == 0 && (PageWidth < PageHeight)) || (CurrentPageOrientation == 1 && (PageWidth > PageHeight)));

            // A true result also flips the flag, so with 400x800 the flag becomes 1 and a second
            // call returns false.
            if (isValid)
                CurrentPageOrientation = (CurrentPageOrientation == 0) ? 1 : 0;

            return isValid;
        }

        protected override async void OnSizeChanged(object sender, EventArgs e)
        {
            base.OnSizeChanged(sender, e);

            // Width and Height are read inside the main-thread callback, so they are the values
            // current when it runs.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                UpdateOrientation(Width, Height);
            });
        }

        /// <summary>
        /// Looks up a resource on the page first, then on the application.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <returns>The resource.</returns>
        private object FindResource(string key)
        {
            // Page resources take precedence, and a null page dictionary skips straight to the
            // application's.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the cell shown for each equipment item.
        /// </summary>
        /// <returns>The equipment cell.</returns>
        private object LoadEquipmentTemplate()
        {
            // Not in the page dictionary, so it comes from the application. Each optional row
            // binds its visibility through it, so rows whose value is null are hidden.
            var notNullConv = (IValueConverter)FindResource("notNullConv");
            var icons = MaterialIcons.Instance;
            double smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            void BindVisible(BindableObject view, string path) =>
                view.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: notNullConv));

            IconLabel CreateIcon(string visiblePath, string iconName)
            {
                var icon = new IconLabel();
                BindVisible(icon, visiblePath);
                icon.SetBinding(Label.TextProperty, new Binding(iconName, source: icons));
                return icon;
            }

            var cell = new FrameViewCell();

            var removeItem = new MenuItem { IsDestructive = true, Text = "Remove" };
            // The cell's context is the equipment item, so the command is reached through the
            // page's binding context. The parameter binding "." passes the item itself to the
            // command.
            removeItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.RemoveEquipmentCommand", source: this));
            removeItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            cell.ContextActions.Add(removeItem);

            var grid = new Grid { RowSpacing = 5 };
            // Five columns: a 20-wide icon column, a star-sized text column, a 60-wide column on
            // UWP (50 elsewhere), and two 20-wide columns for the status icon area.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Device.RuntimePlatform == Device.UWP ? 60 : 50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            // Row 0 is fixed at 25 for the name, and rows 1 to 6 size to content, giving seven
            // rows in all.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            for (int row = 1; row <= 6; row++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var nameLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("LabelCardTitleStyle")
            };
            nameLabel.SetBinding(Label.TextProperty, "Equipment.Name");
            // The arguments are left, right, top and bottom, so the name spans columns 0 to 4 of
            // row 0.
            grid.Children.Add(nameLabel, 0, 5, 0, 1);

            grid.Children.Add(CreateIcon("Equipment.Detail1", "Information"), 0, 1);

            var detail1Label = new Label { FontSize = smallSize };
            BindVisible(detail1Label, "Equipment.Detail1");
            detail1Label.SetBinding(Label.TextProperty, "Equipment.Detail1");
            grid.Children.Add(detail1Label, 1, 3, 1, 2);

            grid.Children.Add(CreateIcon("Equipment.Detail2", "Information"), 0, 2);

            var detail2Label = new Label { FontSize = smallSize };
            BindVisible(detail2Label, "Equipment.Detail2");
            detail2Label.SetBinding(Label.TextProperty, "Equipment.Detail2");
            grid.Children.Add(detail2Label, 1, 3, 2, 3);

            grid.Children.Add(CreateIcon("Equipment.IDNumber", "Tag"), 0, 3);

            var idNumberLabel = new Label { FontSize = smallSize };
            BindVisible(idNumberLabel, "Equipment.IDNumber");
            idNumberLabel.SetBinding(Label.TextProperty, "Equipment.IDNumber");
            grid.Children.Add(idNumberLabel, 1, 3, 3, 4);

            grid.Children.Add(CreateIcon("Equipment.SerialNumber", "ClipboardText"), 0, 4);

            var serialNumberLabel = new Label();
            BindVisible(serialNumberLabel, "Equipment.SerialNumber");
            serialNumberLabel.FontSize = smallSize;
            serialNumberLabel.SetBinding(Label.TextProperty, "Equipment.SerialNumber");
            // The two-argument form places the label in the single cell at column 1, row 4.
            grid.Children.Add(serialNumberLabel, 1, 4);

            // The warranty icon sits in the last column of row 3, with its date right-aligned over
            // columns 2 and 3 of the same row.
            grid.Children.Add(CreateIcon("Equipment.WarrantyExpiry", "Timer"), 4, 3);

            var warrantyLabel = new Label { FontSize = smallSize, HorizontalOptions = LayoutOptions.End };
            BindVisible(warrantyLabel, "Equipment.WarrantyExpiry");
            warrantyLabel.SetBinding(Label.TextProperty, new Binding("Equipment.WarrantyExpiry", stringFormat: "{0:dd/MM/yy}"));
            grid.Children.Add(warrantyLabel, 2, 4, 3, 4);

            var groupIcon = CreateIcon("Equipment.GroupName", "Group");
            groupIcon.HorizontalOptions = LayoutOptions.Center;
            grid.Children.Add(groupIcon, 0, 5);

            var groupLabel = new Label { FontSize = smallSize };
            groupLabel.SetBinding(Label.TextProperty, "Equipment.GroupName");
            BindVisible(groupLabel, "Equipment.GroupName");
            groupLabel.HeightRequest = 25;
            // Spans columns 1 to 4 of row 5, with a fixed height of 25.
            grid.Children.Add(groupLabel, 1, 5, 5, 6);

            grid.Children.Add(CreateIcon("Equipment.ServiceTypeName", "Wrench"), 0, 6);

            var serviceTypeLabel = new Label { FontSize = smallSize };
            serviceTypeLabel.SetBinding(Label.TextProperty, "Equipment.ServiceTypeName");
            BindVisible(serviceTypeLabel, "Equipment.ServiceTypeName");
            serviceTypeLabel.HeightRequest = 25;
            grid.Children.Add(serviceTypeLabel, 1, 5, 6, 7);

            var statusIcon = new IconLabel { FontSize = 26 };
            // Text and colour both come from Status through the page's two converters. The icon
            // spans columns 3 and 4 over rows 1 and 2.
            statusIcon.SetBinding(Label.TextProperty, new Binding("Status", converter: (IValueConverter)FindResource("cnvImageSource")));
            statusIcon.SetBinding(Label.TextColorProperty, new Binding("Status", converter: (IValueConverter)FindResource("cnvImageColorSource")));
            grid.Children.Add(statusIcon, 3, 5, 1, 3);

            cell.FrameContent = grid;
            return cell;
        }

    }
}
