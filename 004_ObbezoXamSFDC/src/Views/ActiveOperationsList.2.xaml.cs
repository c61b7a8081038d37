using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Core;
using Obbezo.Xam.SFDC.Core.Converters;
using Obbezo.Xam.SFDC.ViewModels.Operations;
using Obbezo.Models;
using Obbezo.Xam.SFDC.Controls;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveOperationsList : ViewPage<ActiveOperationsListVM>
    {
        /// <summary>
        /// Content and busy layouts both fill the page; binding IsVisible to IsBusy and its inverse
        /// shows exactly one at a time.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "BooleanInverter", new BooleanInverter() }
            };
            Title = "Active Operations";
            Padding = new Thickness(0);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            var contentLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 0, 1, 1));
            contentLayout.SetBinding(IsVisibleProperty, new Binding("IsBusy", converter: (IValueConverter)Resources["BooleanInverter"]));

            var noOperationsLabel = new Label
            {
                Text = "No Active Operations",
                Style = (Style)Application.Current.Resources["LabelGreenTitleStyle"],
                HorizontalOptions = LayoutOptions.Center
            };
            noOperationsLabel.SetBinding(IsVisibleProperty, "NoActiveOps");
            contentLayout.Children.Add(noOperationsLabel);

            var spanCount = new OnPlatform<int>
            {
                WinPhone = new OnIdiom<int> { Phone = 1, Tablet = 2, Desktop = 2 },
                Android = new OnIdiom<int> { Phone = 1, Tablet = 2 },
                iOS = new OnIdiom<int> { Phone = 1, Tablet = 2 }
            };

            operationsListView = new SfListView
            {
                ItemSize = 230,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LayoutManager = new GridLayout { SpanCount = spanCount },
                ItemTemplate = new DataTemplate(LoadDataTemplate)
            };
            operationsListView.SetBinding(SfListView.ItemsSourceProperty, "ActivityList");
            contentLayout.Children.Add(operationsListView);

            rootLayout.Children.Add(contentLayout);

            var busyLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutFlags(busyLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(busyLayout, new Rectangle(0, 0, 1, 1));
            busyLayout.SetBinding(IsVisibleProperty, "IsBusy");

            busyindicator = new SfBusyIndicator
            {
                Title = "Loading User Activity...",
                AnimationType = AnimationTypes.MovieTimer,
                Scale = 1.5,
                BackgroundColor = Color.Transparent,
                TextColor = (Color)Application.Current.Resources["ObbezoGreen"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            busyLayout.Children.Add(busyindicator);

            rootLayout.Children.Add(busyLayout);

            Content = rootLayout;
        }
    }
}
