using System;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PINPage : ViewPage<PINPageVM>, IScanHandler, INfcHandler
  {
  /// <summary>
  /// Appends one name/value row for an NFC tag detail to the given stack. Each call adds a new row,
  /// so calling it twice with the same name shows that name twice.
  /// </summary>
  private void addNFCInfoRow(StackLayout stack, string name, string value)
  {
    // The cast throws if the "RobotoMedium" resource is missing or is not an OnPlatform<String>.
    var nameLabel = new Label()
    {
      Text = name + ": ",
      FontFamily = (OnPlatform<String>)Application.Current.Resources["RobotoMedium"],
      FontSize = 12,
      TextColor = Color.FromHex("#5F6368"),
      HorizontalOptions = LayoutOptions.StartAndExpand,
      VerticalOptions = LayoutOptions.CenterAndExpand,
    };

    // TailTruncation keeps a long value on a single line.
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

    // The 2:1 star widths give two thirds of the row's width to the first column.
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
  }
}
