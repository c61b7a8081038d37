using Obbezo.Xam.SM.Behaviours;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Converters;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Views
{
    public partial class CaseEquipmentPage : SMContentPage
    {
        private CaseEquipmentPage myPage;
        private SiGroupedListView equipList;

        public CaseEquipmentPage()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code; every binding is a property name on the BindingContext, so
        /// renames fail silently.
        /// </summary>
        private void InitializeComponent()
        {
            myPage = this;

            Resources = new ResourceDictionary
            {
                { "cnvImageSource", new EquipmentImageConverter() },
                { "cnvImageColorSource", new EquipmentImageColorConverter() }
            };

            SetBinding(TitleProperty, "Title");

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
            equipList.ItemTemplate = new DataTemplate(LoadEquipmentItemTemplate);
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
    }
}
