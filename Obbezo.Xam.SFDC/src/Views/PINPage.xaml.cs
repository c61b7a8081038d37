/*
 * Code-behind for the PIN screen. It gives the view model its web API address, either from the
 * constructor argument or by blocking on the app context's current endpoint. It passes QR/barcode
 * and NFC input to the view model and turns any exception into an error alert with an error sound.
 * Appearing and disappearing switch the view model's IsVisible flag and run its page setup, and
 * the hardware back button is swallowed. The fire list popup is built in code each time its
 * template creates content, with controls bound by the path names FireList, ShowEmptyListText and
 * CloseFireList.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Core.Constants;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Obbezo.Xam.SFDC.Models;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PINPage : ViewPage<PINPageVM>, IScanHandler, INfcHandler
    {
        public PINPage (string webAPIURL)
        {
            InitializeComponent ();
            // This is set after InitializeComponent because fireListPopup exists only once the
            // XAML has loaded; passing a factory means the layout is built when the template
            // creates content, not here.
            fireListPopup.PopupView.ContentTemplate = new DataTemplate(LoadFireListTemplate);
            ViewModel.webAPIURL = webAPIURL;
        }
        public PINPage()
        {
            InitializeComponent();
            fireListPopup.PopupView.ContentTemplate = new DataTemplate(LoadFireListTemplate);

            // Wait blocks the constructing thread until the endpoint is known; if the task faults,
            // Wait throws an AggregateException out of the constructor.
            var task1 = AppContext.Instance.GetCurrentWebAPI();
            task1.Wait();
            var WebAPIUrl = task1.Result;
            ViewModel.webAPIURL = WebAPIUrl; // This is the default endpoint, unless changed through the QR code

            // When no LogoURL preference is stored, the default given here is used.
            logo.Source = Preferences.Get("LogoURL", "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The flag is raised before SetupPage is awaited, so the view model already counts
            // itself visible while its setup runs.
            ViewModel.IsVisible = true;
            await ViewModel.SetupPage();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.IsVisible = false; // PIN page is about to disappear
        }
        /// <summary>
        /// Returning true tells Xamarin.Forms the back press is handled, so the page is not popped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // No back button
            return true;
        }
        /// <summary>
        /// The exception itself is discarded, so the user only sees this fixed message whatever
        /// went wrong while reading the code.
        /// </summary>
        public async Task HandleScan(Barcode barcode)
        {
            try
            {
                await ViewModel.HandleScan(barcode);
            }
            catch(System.Exception ex)
            {
                ViewModel.RequestAlert("Error", "Failed to determine login info from QR/barcode", "OK", WMSoundPlayer.Sounds.Error);
            }
        }
        /// <summary>
        /// Same pattern as HandleScan: any failure from the view model becomes one generic NFC
        /// alert.
        /// </summary>
        public async Task HandleNfc(string[] data)
        {
            try
            {
                await ViewModel.HandleNfc(data);
            }
            catch (System.Exception ex)
            {
                ViewModel.RequestAlert("Error", "Failed to determine login info from NFC Tag", "OK", WMSoundPlayer.Sounds.Error);
            }
        }
        void Settings_Tapped(object sender, EventArgs e)
        {
            App.PushSettings();
        }
        async void Firelist_Tapped(object sender, EventArgs e)
        {

            await ViewModel.ShowFirelist();
        }

        /// <summary>
        /// Looks in the page's own Resources first and then in the application's; the application
        /// indexer throws KeyNotFoundException if neither dictionary has the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the popup body from top to bottom: heading, empty-state label, list, close
        /// button, inside a 700-unit-high white stack.
        /// </summary>
        private object LoadFireListTemplate()
        {
            var fireListLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10),
                HeightRequest = 700
            };

            var headingLabel = new Label
            {
                Text = "Fire List",
                Style = (Style)FindStaticResource("LabelPageHeadingStyle"),
                Margin = new Thickness(10),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            fireListLayout.Children.Add(headingLabel);

            var emptyListLabel = new Label
            {
                Text = "No active users clocked in today",
                Style = (Style)FindStaticResource("LabelGreyTitleStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The label is shown only while ShowEmptyListText is true, so it sits in place of an
            // empty list.
            emptyListLabel.SetBinding(IsVisibleProperty, "ShowEmptyListText");
            fireListLayout.Children.Add(emptyListLabel);

            // Each row comes from LoadFireListItemTemplate, and dynamic height lets rows of
            // different sizes fit their content.
            var worksOrderListView = new SfListView
            {
                StyleId = "worksOrderListView",
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSpacing = new Thickness(10),
                Margin = new Thickness(5, 0, 5, 20),
                IsScrollBarVisible = false,
                ItemTemplate = new DataTemplate(LoadFireListItemTemplate)
            };
            worksOrderListView.SetBinding(SfListView.ItemsSourceProperty, "FireList");
            fireListLayout.Children.Add(worksOrderListView);

            var closeLabel = new Label
            {
                Text = "Close",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindStaticResource("LabelGreyFieldStyle")
            };
            // The cast throws InvalidCastException if the Font25 resource is not stored as a
            // double.
            closeLabel.FontSize = (double)FindStaticResource("Font25");

            var closeContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            closeContent.Children.Add(closeLabel);

            var closeButton = new SfButton
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 60,
                BackgroundColor = Color.White,
                BorderColor = (Color)FindStaticResource("ObbezoGrey"),
                BorderWidth = 1,
                CornerRadius = new Thickness(8),
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                Content = closeContent
            };
            // The button has no Clicked handler, so closing the popup depends entirely on the
            // command bound to CloseFireList.
            closeButton.SetBinding(SfButton.CommandProperty, "CloseFireList");
            fireListLayout.Children.Add(closeButton);

            return fireListLayout;
        }

  /// <summary>
  /// Adds one name/value row as a two-column grid: the name takes two thirds of the width and the
  /// value one third. For example, at 300 units wide (before margin), that is 200 for the name and
  /// 100 for the value, where long values are cut off at the tail.
  /// </summary>
  private void addNFCInfoRow(StackLayout stack, string name, string value)
  {
    var nameLabel = new Label()
    {
      Text = name + ": ",
      FontFamily = (OnPlatform<String>)Application.Current.Resources["RobotoMedium"],
      FontSize = 12,
      TextColor = Color.FromHex("#5F6368"),
      HorizontalOptions = LayoutOptions.StartAndExpand,
      VerticalOptions = LayoutOptions.CenterAndExpand,
    };

    var valueLabel = new Label()
    {
      Text = value,
      FontFamily = (OnPlatform<String>)Application.Current.Resources["RobotoMedium"],
      FontSize = 12,
      TextColor = Color.FromHex("#9B9B9D"),
      HorizontalOptions = LayoutOptions.EndAndExpand,
      VerticalOptions = LayoutOptions.Center,
      LineBreakMode = LineBreakMode.TailTruncation,
    };
    // Only the value needs a column set; the name stays in the default column 0.
    Grid.SetColumn(valueLabel, 1);

    Grid labelsGrid = new Grid()
    {
      ColumnSpacing = 0,
      RowSpacing = 0,
      VerticalOptions = LayoutOptions.StartAndExpand,
      HorizontalOptions = LayoutOptions.FillAndExpand,
      ColumnDefinitions =
        {
          new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
          new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
        },
      Margin = (OnPlatform<Thickness>)Application.Current.Resources["NFCActionFormMarginSmall"],
      Children = { nameLabel, valueLabel },
    };

    stack.Children.Add(labelsGrid);
  }

        /// <summary>
        /// One row of the fire list, from the FireListItemTemplate of PINPage.xaml.
        /// </summary>
        private object LoadFireListItemTemplate()
        {
            // CreateContent makes a new view tree on every call, so each row gets its own
            // controls; the cast throws if FireListItemTemplate is missing from the page
            // resources.
            return ((DataTemplate)Resources["FireListItemTemplate"]).CreateContent();
        }
    }
}
