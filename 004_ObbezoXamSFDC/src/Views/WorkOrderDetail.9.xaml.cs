using Acr.UserDialogs;
using FFImageLoading.Svg.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Core.Models;
using Obbezo.Xam.SFDC.Core.PopUps;
using Obbezo.Xam.SFDC.Core.Services;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Accordion;
using Syncfusion.XForms.AutoComplete;
using Syncfusion.XForms.BadgeView;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.TextInputLayout;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using ZXing.Net.Mobile.Forms.Android;

namespace Obbezo.Xam.SFDC.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class WorkOrderDetail : ViewPage<WorkOrderDetailVM>, IScanHandler
  {
    private sealed partial class IssueComponentTemplate
    {
      /// <summary>
      /// Builds the view for issuing one component line. It is passed as a DataTemplate factory, so
      /// it may run more than once and must return a new tree each time. All bindings are relative
      /// to the template's binding context and expect it to expose SelectedMaterial.
      /// </summary>
      internal object LoadDataTemplate()
      {
        var scrollView = new ScrollView
        {
          HorizontalOptions = LayoutOptions.StartAndExpand,
          BackgroundColor = Color.White
        };

        // The fixed 250 width matches the quantity fields and the button, so they line up in one
        // column.
        var layout = new StackLayout
        {
          BackgroundColor = Color.White,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalOptions = LayoutOptions.FillAndExpand,
          Margin = new Thickness(0),
          WidthRequest = 250
        };

        layout.Children.Add(new Label
        {
          Text = "Issue Component Line",
          HorizontalTextAlignment = TextAlignment.Center,
          Style = (Style)FindResource("LabelGreyFieldStyle"),
          Margin = new Thickness(0, 5, 0, 0)
        });

        layout.Children.Add(new BoxView
        {
          BackgroundColor = (Color)FindResource("ObbezoGrey"),
          HeightRequest = 1
        });

        var codeLabel = new Label();
        codeLabel.SetBinding(Label.TextProperty, "SelectedMaterial.Code");
        codeLabel.HorizontalTextAlignment = TextAlignment.Center;
        codeLabel.Style = (Style)FindResource("LabelGreenTitleStyle");
        codeLabel.Margin = new Thickness(0, 5, 0, 0);
        layout.Children.Add(codeLabel);

        var nameLabel = new Label();
        nameLabel.SetBinding(Label.TextProperty, "SelectedMaterial.Name");
        nameLabel.HorizontalTextAlignment = TextAlignment.Center;
        nameLabel.Style = (Style)FindResource("LabelGreyMediumFieldStyle");
        nameLabel.Margin = new Thickness(0, 5, 0, 0);
        layout.Children.Add(nameLabel);

        var originalQtyLayout = new SfTextInputLayout
        {
          Hint = "Original Qty",
          Margin = new Thickness(0),
          ContainerType = ContainerType.Filled,
          ReserveSpaceForAssistiveLabels = false,
          WidthRequest = 250,
          HorizontalOptions = LayoutOptions.Center
        };
        var originalQtyLabel = new Label();
        // The format "{0:0.00}" always shows two decimals, so 3 displays as 3.00 and 2.456 as
        // 2.46. The label is used as the input view so the value is read-only but keeps the
        // filled-field look.
        originalQtyLabel.SetBinding(Label.TextProperty, "SelectedMaterial.OriginalQuantity", stringFormat: "{0:0.00}");
        originalQtyLabel.Margin = new Thickness(0);
        originalQtyLabel.HeightRequest = 40;
        originalQtyLabel.Style = (Style)FindResource("LabelGreyFieldStyle");
        originalQtyLabel.SetDynamicResource(Label.FontSizeProperty, "FontMedium");
        originalQtyLayout.InputView = originalQtyLabel;
        layout.Children.Add(originalQtyLayout);

        var allocatedQtyLayout = new SfTextInputLayout
        {
          Hint = "Allocated Qty",
          Margin = new Thickness(0),
          ContainerType = ContainerType.Filled,
          ReserveSpaceForAssistiveLabels = false,
          WidthRequest = 250,
          HorizontalOptions = LayoutOptions.Center
        };
        var allocatedQtyLabel = new Label();
        // Same fixed two-decimal format as the original quantity, so both values line up for
        // comparison.
        allocatedQtyLabel.SetBinding(Label.TextProperty, "SelectedMaterial.QuantityAllocated", stringFormat: "{0:0.00}");
        allocatedQtyLabel.Margin = new Thickness(0);
        allocatedQtyLabel.HeightRequest = 40;
        allocatedQtyLabel.Style = (Style)FindResource("LabelGreyFieldStyle");
        allocatedQtyLabel.SetDynamicResource(Label.FontSizeProperty, "FontMedium");
        allocatedQtyLayout.InputView = allocatedQtyLabel;
        layout.Children.Add(allocatedQtyLayout);

        var accordion = new SfAccordion
        {
          ExpandMode = Syncfusion.XForms.Accordion.ExpandMode.Multiple
        };

        var accordionItem = new AccordionItem();
        accordionItem.Header = new Label
        {
          Text = "  Allocated Bins",
          HorizontalTextAlignment = TextAlignment.Center,
          Style = (Style)FindResource("LabelGreenTitleStyle"),
          Margin = new Thickness(0, 5, 0, 0)
        };

        var absoluteLayout = new AbsoluteLayout
        {
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalOptions = LayoutOptions.FillAndExpand,
          BackgroundColor = Color.White
        };

        var listHolder = new StackLayout
        {
          Margin = new Thickness(0),
          Padding = new Thickness(0),
          BackgroundColor = Color.Transparent
        };
        // The list holder stretches to the full width and height of the absolute layout, with
        // proportional bounds 0,0,1,1.
        AbsoluteLayout.SetLayoutFlags(listHolder, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(listHolder, new Rectangle(0, 0, 1, 1));

        var allocateToBinList = new SfListView
        {
          StyleId = "allocateToBinList"
        };
        // The bin list follows SelectedMaterial.AllocatedBinItems. A null or empty collection
        // shows an empty list inside the accordion rather than removing the section.
        allocateToBinList.SetBinding(SfListView.ItemsSourceProperty, "SelectedMaterial.AllocatedBinItems");
        // Each bin row is a fixed 80 units tall.
        allocateToBinList.ItemSize = 80;
        allocateToBinList.MinimumHeightRequest = 10;
        var binTemplate = new AllocatedBinTemplate();
        // The bin template is given the same root so its items can reach page resources and
        // handlers. It must be set before the DataTemplate is created from it.
        binTemplate.root = root;
        allocateToBinList.ItemTemplate = new DataTemplate(binTemplate.LoadDataTemplate);
        listHolder.Children.Add(allocateToBinList);

        absoluteLayout.Children.Add(listHolder);
        accordionItem.Content = absoluteLayout;
        accordion.Items.Add(accordionItem);
        layout.Children.Add(accordion);

        var issueButton = new SfButton
        {
          Text = "ISSUE"
        };
        // The handler lives on the page, not on this template, so root must be set before this
        // method runs.
        issueButton.Clicked += root.IssueMaterial_Clicked;
        issueButton.HorizontalOptions = LayoutOptions.Center;
        issueButton.HeightRequest = 55;
        issueButton.VerticalOptions = LayoutOptions.End;
        issueButton.WidthRequest = 250;
        issueButton.FontFamily = (string)FindResource("RobotoFontBold");
        issueButton.BackgroundColor = (Color)FindResource("ObbezoLightGrey");
        issueButton.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
        issueButton.TextColor = (Color)FindResource("ObbezoGreen");
        issueButton.BorderColor = (Color)FindResource("ObbezoGrey");
        issueButton.BorderWidth = 2;
        issueButton.FontAttributes = FontAttributes.Bold;
        issueButton.CornerRadius = new Thickness(8);
        issueButton.Margin = new Thickness(0, 15, 0, 5);
        issueButton.Padding = new Thickness(0);
        // The Issue button is enabled only while SelectedMaterial.CanIssue is true. The click
        // handler on the page is still attached, so the binding alone decides whether the button
        // can be pressed.
        issueButton.SetBinding(VisualElement.IsEnabledProperty, "SelectedMaterial.CanIssue");
        layout.Children.Add(issueButton);

        scrollView.Content = layout;
        return scrollView;
      }

      /// <summary>
      /// Looks up the page's own resources before the application-wide ones, so a key defined on
      /// the page overrides the application copy. If neither dictionary holds the key, the
      /// application dictionary's indexer throws KeyNotFoundException, so every key used in this
      /// template must exist in one of them.
      /// </summary>
      private object FindResource(string key)
      {
        if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
          return value;
        return Application.Current.Resources[key];
      }
    }
  }
}
