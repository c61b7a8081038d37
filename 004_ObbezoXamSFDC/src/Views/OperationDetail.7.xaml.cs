using System;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.SfComboBox.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;
using ZXing.Net.Mobile.Forms;
using Obbezo.Xam.SFDC.VFRWebserviceRef;
using Obbezo.Xam.SFDC.Core.Services;
using Obbezo.Xam.SFDC.Core.Interfaces;
using Obbezo.Xam.SFDC.Views.Popups;
using Syncfusion.XForms.ComboBox;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Utilities;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.XForms.TabView;
using Rg.Plugins.Popup.Services;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
        private sealed partial class dm
        {
            /// <summary>
            /// Builds the quantity-entry dialog body: a title, a list bound to MultiStartList whose
            /// rows come from the dn template, and a button that stops or pauses the listed
            /// activities.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var content = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10),
                    WidthRequest = 500
                };

                var title = new Label
                {
                    Text = "Enter Quantities",
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)FindResource("LabelGreenTitleStyle"),
                    Margin = new Thickness(5, 5, 5, 0)
                };
                content.Children.Add(title);

                // HeightRequest is fixed at 350 so the list scrolls inside the dialog and the stop
                // button stays visible below it; each row is 64 high, so about five rows show at
                // once.
                var multiList = new SfListView
                {
                    StyleId = "multiList",
                    ItemSize = 64,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 350,
                    Margin = new Thickness(5, 10, 5, 10),
                    IsScrollBarVisible = false,
                    ItemTemplate = new DataTemplate(new dn { root = root }.LoadDataTemplate)
                };
                multiList.SetBinding(SfListView.ItemsSourceProperty, "MultiStartList");
                content.Children.Add(multiList);

                var stopButton = new SfButton
                {
                    Text = "Stop/Pause Activities",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 55,
                    VerticalOptions = LayoutOptions.End,
                    FontFamily = (string)FindResource("RobotoFontBold"),
                    BackgroundColor = (Color)FindResource("ObbezoLightGrey"),
                    TextColor = (Color)FindResource("ObbezoGreen"),
                    BorderColor = (Color)FindResource("ObbezoGrey"),
                    BorderWidth = 2,
                    FontAttributes = FontAttributes.Bold,
                    CornerRadius = new Thickness(8),
                    Margin = new Thickness(10, 15, 10, 5),
                    Padding = new Thickness(0)
                };
                stopButton.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
                // The handler lives on the page, so the click clears the page's list and binding
                // context, not anything held by this template object.
                stopButton.Clicked += root.QtyMultiCompleteButton_Clicked;
                content.Children.Add(stopButton);

                return content;
            }

            /// <summary>
            /// Page resources take precedence over application resources. When a key is found in
            /// neither, the application dictionary indexer throws.
            /// </summary>
            private object FindResource(string key)
            {
                if (root.Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }
        }

        /// <summary>
        /// Accepts a scan only while the current operation is queued or in progress. Every other
        /// status shows a warning and leaves the scanned text in place.
        /// </summary>
        private async void OnBarcodeScanned(object sender, EventArgs e)
        {
            var vml = BindingContext;
            var session = vml.ActiveSession;
            // With no ticket or session there is nothing to compare the scan against, so it is
            // dropped without any message.
            if (vml.WorkTicket == null || session == null)
                return;

            Status status;
            switch (vml.CurrentOperation.Status)
            {
                // Any status string not listed falls through to Queued, so an unknown status is
                // treated as open for scanning.
                default:
                case "Queued":
                    status = Status.Queued;
                    break;
                case "Pending":
                    status = Status.Pending;
                    break;
                // "Held" and "On Hold" both map to Hold and show the same message.
                case "Held":
                    status = Status.Hold;
                    break;
                case "On Hold":
                    status = Status.Hold;
                    break;
                case "In Progress":
                    status = Status.InProcess;
                    break;
                case "Skipped":
                    status = Status.Skipped;
                    break;
                // Completed maps to Success, which is not in the allowed set, so it reaches the
                // "already tested" warning.
                case "Completed":
                    status = Status.Success;
                    break;
            }
            if (status != Status.Queued && status != Status.InProcess && status != Status.CompleteAlert)
            {
                if (status == Status.Hold)
                {
                    await PopupNavigation.Instance.PushAsync(new SimplePopupView("This battery is currently on hold for the following reason:\n" + session.HoldReason + "." +
                                                                                "\n\nTo test this battery you must restart it on the Test Plan screen by tapping 'Restart Test'. The current test effort for the battery will be lost and a new e-ticket will be needed.", "Warning"));
                    return;
                }
                if (status == Status.Skipped) 
                {
                    await PopupNavigation.Instance.PushAsync(new SimplePopupView("This battery is currently skipped.\nTo test this battery you must restart it on the Test Plan screen by tapping 'Restart Test'. A new e-ticket will be needed.", "Warning"));
                    return;
                }
                await PopupNavigation.Instance.PushAsync(new SimplePopupView("This battery has already been tested.", "Warning"));
                return;
            }
            // DueQty goes through Convert.ToInt32, which rounds to the nearest even integer, so
            // 2.5 becomes 2 and 3.5 becomes 4. Values outside the Int32 range throw.
            var result = DataModel.Instance.VFR_GetVisualRand_internal(vml.ActiveSession.Identity,vml.ActiveSession.ActiveServiceAppointmentId,Convert.ToInt32(vml.ActiveSession.DueQty),session.BatchNumber,session.OperationId,session.PartNumber);

            // The comparison is exact and case-sensitive. After a mismatch the text stays in the
            // field so the worker can see what was scanned.
            if (this._code.Text != result.VisualRand)
            {
                await PopupNavigation.Instance.PushAsync(new SimplePopupView("The Visual Randomization digit(s) scanned do not match those for this equipment.", "Error"));
                return;
            }
            if (result.VisualRand != this._code.Text && this._code.Text != Constants.VFRDEVICEPASSCODE)
                return;

            // The field is cleared only after a successful match, ready for the next scan.
            this._code.Text = null;
        }

        private void OpSearchTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
        }


        private void CompleteButton_Clicked(object sender, EventArgs e)
        {
            // Detaching ItemsSource before clearing BindingContext keeps the list from rendering
            // against a null context.
            StartTestingList.ItemsSource = null; ;
            BindingContext = null;
        }

        private void QtyMultiCompleteButton_Clicked(object sender, EventArgs e)
        {
            MultiStartList.ItemsSource = null;
            BindingContext = null;
        }
        private void SearchTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        private void SearchTxt2_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void SearchTxt3_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
