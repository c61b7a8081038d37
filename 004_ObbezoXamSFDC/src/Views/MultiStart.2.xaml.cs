using Obbezo.Xam.SFDC.Classes;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Core.Converters;
using Obbezo.Xam.SFDC.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class MultiStart : ViewPage<MultiStartVM>, IScanHandler
    {

        /// <summary>
        /// Builds the view in code; each layer fills the page and bound visibility decides which
        /// shows, with the busy layer added last.
        /// </summary>
        private void InitializeComponent()
        {
            T StaticResource<T>(string key) => (T)Application.Current.Resources[key];

            var booleanInverter = new BooleanInverter();
            Resources = new ResourceDictionary();
            Resources.Add("BooleanInverter", booleanInverter);
            Title = "Multi Start/Stop";
            Padding = new Thickness(0);

            var AbsoluteLayout1 = new AbsoluteLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
            };

            var deliveryLayout = new StackLayout()
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
            };
            AbsoluteLayout.SetLayoutFlags(deliveryLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(deliveryLayout, new Rectangle(0, 0, 1, 1));
            deliveryLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: booleanInverter));

            var deliveryStack = new StackLayout()
            {
                Margin = new Thickness(0, 5, 0, 5),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
            };
            AbsoluteLayout.SetLayoutFlags(deliveryStack, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(deliveryStack, new Rectangle(0, 0, 1, 1));
            deliveryStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowButtons"));

            var deliveryButtons = new Grid()
            {
                ColumnDefinitions = { new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) } },
                RowDefinitions = { new RowDefinition() { Height = new GridLength(50) } },
            };

            //button Clear
            var clearButton = new Button()
            {
                Text = "Clear",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 8,
                Style = StaticResource<Style>("ButtonGrayButtonStyle"),
            };
            Grid.SetRow(clearButton, 0);
            Grid.SetColumn(clearButton, 0);
            clearButton.Clicked += Reset_Tapped;
            deliveryButtons.Children.Add(clearButton);

            //button Start
            var startButton = new Button()
            {
                Text = "Start",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 8,
                Style = StaticResource<Style>("ButtonGreenButtonStyle"),
            };
            Grid.SetRow(startButton, 0);
            Grid.SetColumn(startButton, 1);
            startButton.Clicked += Start_Tapped;
            deliveryButtons.Children.Add(startButton);

            deliveryStack.Children.Add(deliveryButtons);
            deliveryLayout.Children.Add(deliveryStack);

            var spanCount = new OnPlatform<int>()
            {
                WinPhone = new OnIdiom<int>() { Phone = 1, Tablet = 2, Desktop = 2 },
                Android = new OnIdiom<int>() { Phone = 1, Tablet = 2 },
                iOS = new OnIdiom<int>() { Phone = 1, Tablet = 2 },
            };

            var operationLayout = new Syncfusion.ListView.XForms.GridLayout();
            operationLayout.SpanCount = spanCount;

            operationsListView = new Syncfusion.ListView.XForms.SfListView()
            {
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LayoutManager = operationLayout,
                ItemTemplate = new DataTemplate(LoadOperationTemplate),
                StyleId = "operationsListView",
            };
            operationsListView.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, new Binding("ScanList"));

            deliveryLayout.Children.Add(operationsListView);
            AbsoluteLayout1.Children.Add(deliveryLayout);

            var popupConfirmView = new Syncfusion.XForms.PopupLayout.PopupView()
            {
                AcceptButtonText = "Close",
                ShowCloseButton = false,
                ShowHeader = false,
                ShowFooter = false,
                BackgroundColor = Color.White,
                HeightRequest = 100,
                WidthRequest = 250,
                HorizontalOptions = LayoutOptions.Center,
                AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.None,
                HeaderTitle = "Succesfully Started",
                PopupStyle = new Syncfusion.XForms.PopupLayout.PopupStyle
                {
                    HeaderBackgroundColor = StaticResource<Color>("ObbezoDarkGrey"),
                    HeaderFontAttribute = FontAttributes.Bold,
                    HeaderTextAlignment = TextAlignment.Center,
                    HeaderTextColor = Color.White,
                },
                ContentTemplate = new DataTemplate(LoadConfirmTemplate),
            };

            popupConfirm = new Syncfusion.XForms.PopupLayout.SfPopupLayout()
            {
                BackgroundColor = Color.White,
                PopupView = popupConfirmView,
                StyleId = "popupConfirm"
            };
            popupConfirm.SetBinding(Syncfusion.XForms.PopupLayout.SfPopupLayout.IsOpenProperty, new Binding("PopupSuccess"));
            AbsoluteLayout1.Children.Add(popupConfirm);

            var popupFailView = new Syncfusion.XForms.PopupLayout.PopupView()
            {
                AcceptButtonText = "Close",
                ShowHeader = true,
                BackgroundColor = Color.White,
                HeightRequest = 250,
                AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.None,
                HeaderTitle = "Operations Fails",
                PopupStyle = new Syncfusion.XForms.PopupLayout.PopupStyle
                {
                    HeaderBackgroundColor = Color.DimGray,
                    HeaderFontAttribute = FontAttributes.Bold,
                    HeaderTextAlignment = TextAlignment.Center,
                    HeaderTextColor = Color.White,
                },
                ContentTemplate = new DataTemplate(LoadFailedTemplate),
            };

            popupFailed = new Syncfusion.XForms.PopupLayout.SfPopupLayout()
            {
                BackgroundColor = Color.White,
                PopupView = popupFailView,
                StyleId = "popupFailed"
            };
            popupFailed.SetBinding(Syncfusion.XForms.PopupLayout.SfPopupLayout.IsOpenProperty, new Binding("PopupFailed"));
            AbsoluteLayout1.Children.Add(popupFailed);

            var labelLayout = new StackLayout()
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                IsEnabled = false,
            };
            AbsoluteLayout.SetLayoutFlags(labelLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(labelLayout, new Rectangle(0, 0, 1, 1));
            labelLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ScanImageActive"));
            labelLayout.Children.Add(new Label
            {
                Text = "- Scan operations -",
                Style = StaticResource<Style>("LabelGreenTitleStyle"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 60,
            });
            AbsoluteLayout1.Children.Add(labelLayout);

            var btnLayout = new StackLayout()
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.End,
            };
            AbsoluteLayout.SetLayoutFlags(btnLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(btnLayout, new Rectangle(0, 0, 1, 1));

            //Close
            var closeFrame = new Frame
            {
                CornerRadius = 8,
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                OutlineColor = StaticResource<Color>("ObbezoGrey"),
                BackgroundColor = Color.White,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 80,
                HeightRequest = 80,
                IsEnabled = true,
            };
            closeFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExtMultiStart"));
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseModalMultiStart"));
            closeFrame.GestureRecognizers.Add(closeTap);

            var labelCloseIcon = new Label
            {
                Text = StaticResource<string>("CloseCircle"),
                TextColor = StaticResource<Color>("ObbezoGrey"),
                FontSize = StaticResource<double>("Font50"),
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            labelCloseIcon.SetDynamicResource(Label.FontFamilyProperty, "MaterialFontFamily");
            closeFrame.Content = labelCloseIcon;
            btnLayout.Children.Add(closeFrame);

            //Extended Scan
            var cameraFrame = new Frame
            {
                CornerRadius = 8,
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                OutlineColor = StaticResource<Color>("ObbezoGrey"),
                BackgroundColor = Color.White,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 80,
                HeightRequest = 80,
                IsEnabled = true,
            };
            cameraFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCameraAvailable"));
            var cameraTap = new TapGestureRecognizer();
            cameraTap.Tapped += CameraCommand;
            cameraFrame.GestureRecognizers.Add(cameraTap);

            cameraFrame.Content = new Label
            {
                FontSize = StaticResource<double>("Font60"),
                Margin = new Thickness(20),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                FontFamily = StaticResource<string>("MaterialFontFamily"),
                Text = StaticResource<string>("BarcodeScan"),
                TextColor = StaticResource<Color>("ObbezoGrey"),
            };
            btnLayout.Children.Add(cameraFrame);

            AbsoluteLayout1.Children.Add(btnLayout);

            var detailBusyLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
            };
            AbsoluteLayout.SetLayoutFlags(detailBusyLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(detailBusyLayout, new Rectangle(0, 0, 1, 1));
            detailBusyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

            busyindicator = new Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator()
            {
                Title = "Loading Operation...",
                AnimationType = Syncfusion.SfBusyIndicator.XForms.AnimationTypes.MovieTimer,
                Scale = 1.5,
                HeightRequest = 80,
                BackgroundColor = Color.Transparent,
                TextColor = StaticResource<Color>("ObbezoGreen"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                StyleId = "busyindicator"
            };

            detailBusyLayout.Children.Add(busyindicator);
            AbsoluteLayout1.Children.Add(detailBusyLayout);

            Content = AbsoluteLayout1;
        }
    }
}
