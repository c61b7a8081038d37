/*
 * Builds the page in code rather than XAML: a scan toolbar item, a search entry and button, a
 * result-count label and a list grouped by location. Every control binds by property name to the
 * view model that the container's factory makes from the case's current equipment and the case. A
 * misspelt or renamed property therefore shows nothing instead of failing to build, so the string
 * paths must match the view model's names.
 */
using System.Collections.Generic;
using Autofac;
using Obbezo.Xam.SM.Behaviours;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Views
{
    /// <summary>
    /// Searches the case customer's equipment online, grouped by location, so one item can be
    /// added to the case. The search runs when the search text is completed or a barcode scanned.
    /// </summary>
    public partial class CustomerEquipmentPage
    {
        private CustomerEquipmentVM ViewModel;

        public CustomerEquipmentPage(IEnumerable<long> currentCaseEquipment, CaseModel caseModel)
        {
            // The context is set before BuildContent, so each control picks it up as it is added
            // to the page's content.
            BindingContext = ViewModel = AppContainer.Container.Resolve<CustomerEquipmentVM.Factory>()(currentCaseEquipment, caseModel);
            Title = "Customer Equipment";
            BuildContent();
        }

        private void BuildContent()
        {
            var scanItem = new ToolbarItem { Text = "Scan", IconImageSource = "barcodescan.png", Order = ToolbarItemOrder.Primary };
            scanItem.SetBinding(MenuItem.CommandProperty, "ScanCommand");
            ToolbarItems.Add(scanItem);

            var container = new StackLayout();

            var searchEntry = new Entry { Placeholder = "Search..." };
            searchEntry.SetBinding(Entry.TextProperty, "OnlineFilterText");
            // Pressing return in the entry runs the same search as the button.
            searchEntry.SetBinding(Entry.ReturnCommandProperty, "OnlineSearchCommand");
            container.Children.Add(searchEntry);

            var searchButton = new StopTapButton { Text = "Search Online" };
            searchButton.SetBinding(StopTapButton.CommandProperty, "OnlineSearchCommand");
            container.Children.Add(searchButton);

            var resultLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalOptions = LayoutOptions.Center };
            resultLabel.SetBinding(Label.TextProperty, "ResultString");
            // The label is shown only while LimitedResults is true.
            resultLabel.SetBinding(IsVisibleProperty, "LimitedResults");
            container.Children.Add(resultLabel);

            var equipList = new SiGroupedListView
            {
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                NoItemsText = "No equipment found."
            };
            equipList.Behaviors.Add(new ListViewDeselectBehavior());
            equipList.GroupHeaderTemplate = new DataTemplate(() =>
            {
                // The style is looked up by key in the app's resources each time a header is made;
                // a missing key throws there.
                var header = new Label { Margin = new Thickness(10, 5), Style = (Style)Application.Current.Resources["LabelListViewGroupHeader"] };
                // Each group object must expose LocationFull for its header.
                header.SetBinding(Label.TextProperty, "LocationFull");
                return new ViewCell { View = header };
            });
            // The page itself is handed over as the only entry of parentValues.
            equipList.ItemTemplate = new DataTemplate(new cw { parentValues = new object[] { this } }.LoadDataTemplate);
            container.Children.Add(equipList);

            Content = new SMBaseView { ContainerContent = container };
        }

        private sealed partial class cw
        {
            /// <summary>
            /// The elements whose resources the template may use, nearest first.
            /// </summary>
            internal object[] parentValues;
        }
    }
}
