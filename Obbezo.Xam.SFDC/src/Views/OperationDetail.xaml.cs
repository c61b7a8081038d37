/*
 * Builds in code the page for a single operation of a works order and routes its stop, complete
 * and non-conformance steps through a chain of popups. The page shows a header, a machine choice,
 * a comment editor with a save marker, and action buttons. Each popup's body comes from a template
 * method or a small nested context class (di, dm, dr, dn, dt) that keeps a back-reference to the
 * page. Each click handler dismisses the current popup and shows the next one, and the last step
 * calls a ViewModel verify or complete method. The constructors must run InitializeComponent
 * before anything else, because it creates the comment editor, the popups and the page resources
 * that every later step reads.
 */
using System;
using System.Collections.Generic;
using Obbezo.API.Sage200.WebAPI.Models.TCM;
using Obbezo.Sage200.SFDC.WebAPI.Models.Operations;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.ListView.XForms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Core.Converters;
using FormsToolkit;
using Plugin.Media;
using Acr.UserDialogs;
using Xamarin.Forms.Internals;
using Autofac;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using Syncfusion.SfComboBox.XForms;
using ZXing.Net.Mobile.Forms;
using Syncfusion.XForms.ComboBox;
using Plugin.Media.Abstractions;
using Syncfusion.XForms.TabView;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Border;
using ZXing.Mobile;
using static Obbezo.Xam.SFDC.ViewModels.OperationDetailVM;
using Obbezo.Xam.SFDC.Core;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
        private WorkOrder _workOrder;

        /// <summary>
        /// This property is separate from ViewModel.WorkOrder, which the constructors fill. Setting
        /// it raises PropertyChanged only when the new value is not Equals to the stored one, so
        /// assigning the same object twice fires no notification.
        /// </summary>
        public WorkOrder WorkOrder
        {
            get
            {
                return _workOrder;
            }
            set
            {
                if (Equals(_workOrder, value))
                {
                    return;
                }
                _workOrder = value;
                OnPropertyChanged(nameof(WorkOrder));
            }
        }

        private Operation _operation;

        /// <summary>
        /// Follows the same rule as WorkOrder: a notification fires only on a real change, judged
        /// by Equals. It is distinct from ViewModel.Operation, which the constructors and handlers
        /// use.
        /// </summary>
        public Operation Operation
        {
            get
            {
                return _operation;
            }
            set
            {
                if (Equals(_operation, value))
                {
                    return;
                }
                _operation = value;
                OnPropertyChanged(nameof(Operation));
            }
        }

        private bool _disableScan;

        /// <summary>
        /// Goes true while the comment editor has focus and false when focus leaves, through
        /// comment_Focused and comment_Unfocused. A notification fires only when the value actually
        /// flips.
        /// </summary>
        public bool DisableScan
        {
            get
            {
                return _disableScan;
            }
            set
            {
                if (_disableScan == value)
                {
                    return;
                }
                _disableScan = value;
                OnPropertyChanged(nameof(DisableScan));
            }
        }

        /// <summary>
        /// The order of steps matters. InitializeComponent creates `comment` and the popups.
        /// ViewModel.Operation must be set before comment.Text, because setting Text raises
        /// TextChanged and Notes_TextChanged reads ViewModel.Operation.Comment. Because the editor
        /// then holds the stored comment, the two compare equal and the unsaved marker stays
        /// hidden.
        /// </summary>
        public OperationDetail(OperationDetails operationDetails)
		{
			InitializeComponent();
            ViewModel.WorkOrder = operationDetails.WorkOrder;
            ViewModel.Operation = operationDetails.Operation;
            ViewModel.OperationList = operationDetails.OperationList;
            ViewModel.IsVisible = true;
            comment.Text = ViewModel.Operation.Comment;
            // Loads the operation's details only after WorkOrder, Operation and OperationList are
            // all set on the ViewModel.
            ViewModel.GetOperationDetails();
        }

        /// <summary>
        /// Takes the same steps as the OperationDetails overload, with the pieces passed one by
        /// one. Operation is still assigned before comment.Text so that the TextChanged comparison
        /// has a comment to read.
        /// </summary>
        public OperationDetail(Operation operation, WorkOrder wo, List<Operation> OperationList)
        {
            InitializeComponent();
            ViewModel.Operation = operation;
            ViewModel.IsVisible = true;
            ViewModel.OperationList = OperationList;
            ViewModel.WorkOrder = wo;
            comment.Text = ViewModel.Operation.Comment;
            ViewModel.GetOperationDetails();
        }

        /// <summary>
        /// IsVisible follows whether the page is on screen. The constructors set it to true as
        /// well, so it is already true before the first appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsVisible = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.IsVisible = false;
        }

        /// <summary>
        /// This is the entry point of every stop, complete and non-conformance flow. It opens the
        /// stop popup built by di.LoadDataTemplate. Like most handlers here, it first resets the
        /// auto-logout timer, so any action on the page counts as activity.
        /// </summary>
        public void EndButton_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Show(false);
        }

        /// <summary>
        /// Single-operation stop, step 1 to step 2. It closes the stop popup and opens the quantity
        /// entry built by CreateQuantityCompleteView. The flow continues in
        /// QtyCompleteButton_Clicked.
        /// </summary>
        private void VerifyEnd_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpQuantity.Show(false);
        }
        /// <summary>
        /// Quantity, then reason. The quantity typed into the entry is already pushed to
        /// NewQuantityComplete by its binding, so this handler only moves on to the stop reason
        /// popup.
        /// </summary>
        private void QtyCompleteButton_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpQuantity.Dismiss();
            popUpReason.Show(false);
        }
        /// <summary>
        /// Opens the same non-conformance confirmation as Remake_Clicked. The confirmation then
        /// runs ConfirmNC_Clicked.
        /// </summary>
        private void Rework_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpConfirm.Show(false);
        }
        private void Remake_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpConfirm.Show(false);
        }
        /// <summary>
        /// Last step of the non-conformance flow. When several operations were started together,
        /// the multi-end path runs; otherwise the single stop runs, with its first flag set to
        /// true.
        /// </summary>
        private void ConfirmNC_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpConfirm.Dismiss();
            if (ViewModel.IsMultiStart)
            {
                ViewModel.VerifyMultiEndActivity(true);
            }
            else
            {
                ViewModel.VerifyEndActivity(true, false);
            }
        }
        /// <summary>
        /// Asks for confirmation before a full completion. The confirmation body comes from
        /// CreateFullyCompleteContent.
        /// </summary>
        private void CompleteButton_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpCompleteConfirm.Show(false);
        }

        /// <summary>
        /// Ends the single operation with the second flag set to true. That flag is the only
        /// difference from the plain stop call in ReasonClicked, which passes (false, false).
        /// </summary>
        private void ConfirmComplete_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpCompleteConfirm.Dismiss();
            ViewModel.VerifyEndActivity(false, true);
        }

        /// <summary>
        /// Multi-start stop. Here a per-operation quantity list (dm) replaces the single quantity
        /// entry, and no reason popup follows.
        /// </summary>
        private void VerifyMultiEnd_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpMultiQuantity.Show(false);
        }
        /// <summary>
        /// Opens the confirmation built by dr, which lists every operation in MultiStartList before
        /// they are all completed.
        /// </summary>
        private void VerifyMultiComplete_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpMultiCompleteConfirm.Show(false);
        }
        /// <summary>
        /// This handler is async void so it can await the ViewModel call. An exception from
        /// MultiCompleteActivities therefore surfaces on the UI synchronization context and not to
        /// any caller.
        /// </summary>
        private async void ConfirmMultiComplete_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpMultiCompleteConfirm.Dismiss();
            await ViewModel.MultiCompleteActivities(false, true);
        }
        /// <summary>
        /// Final step of the multi stop. The quantities typed into each row have already been bound
        /// to each item's QtyToComplete, so only the ViewModel verify call remains.
        /// </summary>
        private void QtyMultiCompleteButton_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpMultiQuantity.Dismiss();
            ViewModel.VerifyMultiEndActivity(false);
        }
        /// <summary>
        /// The non-conformance types are awaited before the list popup opens, so the list is bound
        /// to loaded values when it appears. The stop popup stays open during that wait.
        /// </summary>
        private async void NC_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            await ViewModel.GetNCTypes();
            popUpEnd.Dismiss();
            popUpNC.Show(false);
        }
        /// <summary>
        /// ItemData is cast to NCAttributeListValue, so an item of any other type throws
        /// InvalidCastException. The chosen value is stored on NCTypeList before the confirmation
        /// popup opens, and ConfirmNC_Clicked submits it.
        /// </summary>
        public void NCTypeList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            App.ResetAutoLogout();
            var list = (SfListView)sender;
            var item = (NCAttributeListValue)e.ItemData;
            ViewModel.NCTypeList.SelectedValue = item;
            popUpNC.Dismiss();
            popUpConfirm.Show(false);
        }
        /// <summary>
        /// Unlike ReasonClicked, this sets no reason ID itself. It ends the activity with whatever
        /// the ViewModel already holds.
        /// </summary>
        public void StopReasonList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            App.ResetAutoLogout();
            popUpReason.Dismiss();
            ViewModel.VerifyEndActivity(false, false);
        }

        /// <summary>
        /// The reason ID arrives as the button's CommandParameter, bound to ReasonID in
        /// CreateReasonDataTemplate. The (long) cast is an unboxing, so the boxed value must be
        /// exactly a long; a boxed int would throw InvalidCastException.
        /// </summary>
        private void ReasonClicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            var Button = (SfButton)sender;
            ViewModel.SelectedStopReasonID = (long)Button.CommandParameter;

            popUpReason.Dismiss();
            ViewModel.VerifyEndActivity(false, false);
        }

        /// <summary>
        /// Shows the unsaved marker, which is the tappable orange label, as soon as the editor text
        /// differs from the stored comment. For example, stored "abc" and typed "abcd" hides the
        /// save label and shows the unsave label.
        /// </summary>
        private void Notes_TextChanged(object sender, TextChangedEventArgs e)
        {
            App.ResetAutoLogout();
            if (ViewModel.Operation.Comment != comment.Text)
            {
                ViewModel.SaveIconVisible = false;
                ViewModel.UnsaveIconVisible = true;
            }
        }
        /// <summary>
        /// Saves only on a real change. The editor text is copied into Operation.Comment first, so
        /// ViewModel.SaveComment works on the new value; identical text does nothing.
        /// </summary>
        private void SaveComment(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            if (ViewModel.Operation.Comment != comment.Text)
            {
                ViewModel.Operation.Comment = comment.Text;
                ViewModel.SaveComment();
            }
        }
        /// <summary>
        /// Passes the new checkbox state straight to the ViewModel. The checkbox also writes
        /// UseMachineGroup through its two-way binding.
        /// </summary>
        private void MachineGroup_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            ViewModel.MachineGroupChecked(e.Value);
        }

        private void AddOperationNote_Clicked(object sender, EventArgs e)
        {
            ViewModel.OperationNoteButtonSelected();
        }

        private void comment_Focused(object sender, FocusEventArgs e)
        {
            DisableScan = true;
        }

        private void comment_Unfocused(object sender, FocusEventArgs e)
        {
            DisableScan = false;
        }

        private sealed partial class di
        {
            /// <summary>
            /// Body of the stop popup. The visibility bindings choose which buttons appear:
            /// IsMultiStart swaps each single button for its multi counterpart, EnableFullyComplete
            /// shows or hides the whole complete group, and NCEnabled controls both the
            /// non-conformance separator and its button.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var scrollView = new ScrollView
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.White
                };

                var stackLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(30),
                    WidthRequest = 350
                };

                // Only the text colour differs between the buttons; CreateButton supplies the
                // shared look.
                var stopButton = CreateButton("ObbezoGreen");
                stopButton.Text = "Stop/Pause Activity";
                stopButton.Clicked += root.VerifyEnd_Clicked;
                stopButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
                // BooleanInverter is looked up by key and found in the page's own Resources, which
                // InitializeComponent adds before this template ever runs. The button is therefore
                // shown when IsMultiStart is false.
                stopButton.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsMultiStart", converter: (IValueConverter)Resource("BooleanInverter")));
                stackLayout.Children.Add(stopButton);

                var multiStopButton = CreateButton("ObbezoGreen");
                multiStopButton.Text = "Multi Stop/Pause Activities";
                multiStopButton.Clicked += root.VerifyMultiEnd_Clicked;
                multiStopButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                multiStopButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMultiStart"));
                stackLayout.Children.Add(multiStopButton);

                // Both complete buttons sit inside this layout. If EnableFullyComplete is false,
                // both are hidden, whatever IsMultiStart says.
                var completeLayout = new StackLayout();
                completeLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("EnableFullyComplete"));

                completeLayout.Children.Add(new BoxView()
                {
                    BackgroundColor = Color.Gray,
                    HeightRequest = 1,
                    Margin = new Thickness(10)
                });

                var completeButton = CreateButton("ObbezoGrey");
                completeButton.Text = "Fully Complete";
                completeButton.Clicked += root.CompleteButton_Clicked;
                completeButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                completeButton.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsMultiStart", converter: (IValueConverter)Resource("BooleanInverter")));
                completeLayout.Children.Add(completeButton);

                var completeAllButton = CreateButton("ObbezoGrey");
                completeAllButton.Text = "Fully Complete All";
                completeAllButton.Clicked += root.VerifyMultiComplete_Clicked;
                completeAllButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                completeAllButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMultiStart"));
                completeLayout.Children.Add(completeAllButton);

                stackLayout.Children.Add(completeLayout);

                var ncSeparator = new BoxView()
                {
                    BackgroundColor = Color.Gray,
                    HeightRequest = 1,
                    Margin = new Thickness(10)
                };
                ncSeparator.SetBinding(VisualElement.IsVisibleProperty, new Binding("NCEnabled"));
                stackLayout.Children.Add(ncSeparator);

                var ncButton = CreateButton("ObbezoOrange");
                // The non-conformance button's text is bound rather than fixed, so the ViewModel
                // decides its caption through NCButtonText.
                ncButton.SetBinding(SfButton.TextProperty, new Binding("NCButtonText"));
                ncButton.Clicked += root.NC_Clicked;
                ncButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                ncButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("NCEnabled"));
                stackLayout.Children.Add(ncButton);

                scrollView.Content = stackLayout;
                return scrollView;
            }

            /// <summary>
            /// Builds the shared button style: a 55-unit height, a 2-unit border and 8-unit
            /// corners. The font size is a dynamic resource, so later changes to FontLarge18 resize
            /// existing buttons.
            /// </summary>
            private SfButton CreateButton(string textColorKey)
            {
                var button = new SfButton
                {
                    HeightRequest = 55,
                    VerticalOptions = LayoutOptions.End,
                    FontFamily = FontResource("RobotoFontBold"),
                    BackgroundColor = (Color)Resource("ObbezoLightGrey"),
                    TextColor = (Color)Resource(textColorKey),
                    BorderColor = (Color)Resource("ObbezoGrey"),
                    BorderWidth = 2,
                    FontAttributes = FontAttributes.Bold,
                    CornerRadius = new Thickness(8),
                    Margin = new Thickness(0, 15, 0, 5),
                    Padding = new Thickness(0)
                };
                button.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
                return button;
            }

            /// <summary>
            /// Looks in the page dictionary first, then in the application dictionary. The
            /// application indexer throws KeyNotFoundException when a key exists in neither.
            /// </summary>
            private object Resource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// A font resource may be an OnPlatform&lt;string&gt;. Its implicit conversion yields
            /// the value for the running platform, while a plain string is returned unchanged.
            /// </summary>
            private string FontResource(string key)
            {
                var value = Resource(key);
                return value is OnPlatform<string> platformValue ? (string)platformValue : (string)value;
            }
        }



        /// <summary>
        /// Body of the single-stop quantity popup. It holds a numeric entry two-way bound to
        /// NewQuantityComplete and a Stop/Pause button that moves on to the reason popup.
        /// </summary>
        private View CreateQuantityCompleteView()
        {
            var entry = new Entry
            {
                Placeholder = "Quantity Completed",
                Style = (Style)GetResource("EntryStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Numeric,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 250d
            };
            entry.SetBinding(Entry.TextProperty, "NewQuantityComplete");
            entry.SetDynamicResource(Entry.FontSizeProperty, "FontLarge");

            var button = new Button
            {
                Text = "Stop/Pause",
                Style = (Style)GetResource("ButtonGreenButtonStyle"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontFamily = (string)GetResource("RobotoFontBold"),
                BackgroundColor = (Color)GetResource("ObbezoLightGrey"),
                TextColor = (Color)GetResource("ObbezoGreen"),
                BorderColor = (Color)GetResource("ObbezoGrey"),
                BorderWidth = 2d,
                FontAttributes = FontAttributes.Bold,
                CornerRadius = 8,
                Margin = new Thickness(0d, 15d, 0d, 5d),
                Padding = new Thickness(0d)
            };
            button.SetDynamicResource(Button.FontSizeProperty, "FontLarge18");
            button.Clicked += QtyCompleteButton_Clicked;

            var stack = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(30d),
                WidthRequest = 150d
            };
            stack.Children.Add(entry);
            stack.Children.Add(button);

            return new ScrollView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White,
                Content = stack
            };
        }

        /// <summary>
        /// Uses the same two-level lookup as di.Resource. A missing key throws KeyNotFoundException
        /// from the application indexer.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Body of the reason popup. It is a list of StopReasons in which each item is a reason
        /// button from LoadStopReasonItemTemplate, and tapping a button ends the activity through
        /// ReasonClicked.
        /// </summary>
        private View LoadStopReasonTemplate()
        {
            object FindResource(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }

            var layout = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var title = new Label
            {
                Text = "Stop/Pause reason",
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("LabelGreyFieldStyle"),
                Margin = new Thickness(0, 5, 0, 0)
            };
            layout.Children.Add(title);

            var separator = new BoxView
            {
                BackgroundColor = (Color)FindResource("ObbezoGrey"),
                HeightRequest = 1
            };
            layout.Children.Add(separator);

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            var listContainer = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(30, 0, 30, 0),
                WidthRequest = 100
            };

            var stopReasonList = new SfListView
            {
                StyleId = "StopReasonList",
                AutoFitMode = AutoFitMode.DynamicHeight
            };
            stopReasonList.SetBinding(SfListView.ItemsSourceProperty, "StopReasons");
            stopReasonList.SetBinding(SfListView.SelectedItemProperty, "SelectedStopReason");
            stopReasonList.ItemTemplate = new DataTemplate(LoadStopReasonItemTemplate);

            // The list is registered under its StyleId in a name scope on the popup body, so it
            // can be found by name inside that body.
            var nameScope = new NameScope();
            NameScope.SetNameScope(layout, nameScope);
            ((INameScope)nameScope).RegisterName("StopReasonList", stopReasonList);

            listContainer.Children.Add(stopReasonList);
            scrollView.Content = listContainer;
            layout.Children.Add(scrollView);

            return layout;
        }

        #region --Private Methods--

        /// <summary>
        /// Create and bind the reasons to the UI
        /// </summary>
        private DataTemplate CreateReasonDataTemplate()
        {
            // This template reads only the application dictionary. Unlike the page lookups, it
            // ignores the page's own Resources, and a missing key throws.
            return new DataTemplate(() =>
            {
                SfButton reasonButton = new SfButton()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontFamily = (string)Application.Current.Resources["RobotoFontBold"],
                    BackgroundColor = (Color)Application.Current.Resources["ObbezoLightGrey"],
                    TextColor = (Color)Application.Current.Resources["ObbezoGreen"],
                    BorderColor = (Color)Application.Current.Resources["ObbezoGrey"],
                    BorderWidth = 2,
                    FontAttributes = FontAttributes.Bold,
                    CornerRadius = new Thickness(8),
                    Margin = new Thickness(0, 15, 0, 5),
                    Padding = new Thickness(0),
                };
                reasonButton.SetBinding(SfButton.TextProperty, "Name");
                // The bound ReasonID travels with the button and is read back in ReasonClicked.
                reasonButton.SetBinding(SfButton.CommandParameterProperty, "ReasonID");
                reasonButton.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
                reasonButton.Clicked += ReasonClicked;
                return new ViewCell
                {
                    View = reasonButton,
                };
            });
        }

        #endregion

        private sealed partial class dm
        {
            /// <summary>
            /// Body of the multi-stop quantity popup. It lists MultiStartList with one editable row
            /// per operation through dn and ends with a button that calls
            /// QtyMultiCompleteButton_Clicked.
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

                // Each row is a 64-unit item. The card from CreateOperationItem takes two 22-unit
                // rows plus a 5-unit margin above and below, which is 54 of those 64 units.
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
                stopButton.Clicked += root.QtyMultiCompleteButton_Clicked;
                content.Children.Add(stopButton);

                return content;
            }

            /// <summary>
            /// Reads root.Resources without a null check. This relies on InitializeComponent having
            /// assigned the page dictionary before the popup opens.
            /// </summary>
            private object FindResource(string key)
            {
                if (root.Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }
        }


        public OperationDetail ()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Wraps CreateOperationItem so each list row gets a fresh card.
        /// </summary>
        private DataTemplate CreateOperationItemTemplate ()
        {
            return new DataTemplate (CreateOperationItem);
        }

        /// <summary>
        /// Builds an operation card with a quantity box. The columns are fixed at 150 units, star
        /// and 80 units. The works order number and ID share the top row, the details span the
        /// first two columns of the second row, and the quantity entry fills the 80-unit column
        /// across both rows.
        /// </summary>
        private object CreateOperationItem ()
        {
            var frame = new Frame
            {
                CornerRadius = 8f,
                Margin = new Thickness (5),
                Padding = new Thickness (0),
                BackgroundColor = Color.White,
                OutlineColor = Color.Gray,
                HasShadow = false
            };

            var grid = new Grid ();
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (22) });
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (22) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (150) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (80) });

            var woNumberLabel = CreateFieldLabel ("WONumber", new Thickness (5, 0, 5, 0));
            Grid.SetRow (woNumberLabel, 0);
            Grid.SetColumn (woNumberLabel, 0);
            grid.Children.Add (woNumberLabel);

            var idLabel = CreateFieldLabel ("ID", new Thickness (5, 0, 5, 0));
            Grid.SetRow (idLabel, 0);
            Grid.SetColumn (idLabel, 1);
            grid.Children.Add (idLabel);

            var detailsLabel = CreateFieldLabel ("OperationDetails", new Thickness (5, -2, 5, 0));
            Grid.SetRow (detailsLabel, 1);
            Grid.SetColumn (detailsLabel, 0);
            Grid.SetColumnSpan (detailsLabel, 2);
            grid.Children.Add (detailsLabel);

            var qtyEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Placeholder = "0",
                WidthRequest = 50d,
                Keyboard = Keyboard.Numeric,
                FontSize = Device.GetNamedSize (NamedSize.Large, typeof (Entry)),
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The entry writes the typed quantity into each row item's QtyToComplete. A blank
            // entry shows the "0" placeholder and sets no value.
            qtyEntry.SetBinding (Entry.TextProperty, "QtyToComplete");
            // FindResource returns null on a missing key, and the pattern match then leaves the
            // default text colour in place instead of throwing.
            if (FindResource ("ObbezoGrey") is Color greyColor)
                qtyEntry.TextColor = greyColor;
            Grid.SetRow (qtyEntry, 0);
            Grid.SetColumn (qtyEntry, 2);
            Grid.SetRowSpan (qtyEntry, 2);
            grid.Children.Add (qtyEntry);

            frame.Content = grid;
            return frame;
        }

        private Label CreateFieldLabel (string path, Thickness margin)
        {
            // The style is applied with `as`, so a missing or non-Style resource leaves the label
            // unstyled rather than failing.
            var label = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Style = FindResource ("LabelGreyFieldStyle") as Style,
                Margin = margin,
                VerticalOptions = LayoutOptions.Start
            };
            label.SetBinding (Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// This is the lenient lookup: it checks the page, then the application, and returns null
        /// when neither has the key. Callers that cast the result to a struct such as Color still
        /// throw on null; callers using `as` get null.
        /// </summary>
        private object FindResource (string key)
        {
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// CreateEndNCTemplate.
        /// Content of the popup that asks to stop the activity and submit the non-conformances.
        /// </summary>
        /// <returns>DataTemplate.</returns>
        private DataTemplate CreateEndNCTemplate()
        {
            // Builds the confirmation body each time the template is used. It reads only
            // application resources, and the indexer throws on a missing key.
            return new DataTemplate(() =>
            {
                var resources = Application.Current.Resources;

                var scrollView = new ScrollView
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.White,
                };

                var stackLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10),
                    WidthRequest = 150,
                };

                var messageLabel = new Label
                {
                    Text = "Do you want to stop this activity and submit a non-conformance to sage?",
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)resources["LabelGreyFieldStyle"],
                    HeightRequest = 60,
                    Margin = new Thickness(5),
                };
                stackLayout.Children.Add(messageLabel);

                var confirmButton = new SfButton
                {
                    Text = "End/Sumbit NC",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 55,
                    VerticalOptions = LayoutOptions.End,
                    FontFamily = (string)resources["RobotoFontBold"],
                    BackgroundColor = (Color)resources["ObbezoLightGrey"],
                    TextColor = (Color)resources["ObbezoGreen"],
                    BorderColor = (Color)resources["ObbezoGrey"],
                    BorderWidth = 2,
                    FontAttributes = FontAttributes.Bold,
                    CornerRadius = new Thickness(8),
                    Margin = new Thickness(0, 15, 0, 5),
                    Padding = new Thickness(0),
                };
                // Confirming runs ConfirmNC_Clicked, which submits the non-conformance type chosen
                // earlier in NCTypeList_ItemTapped.
                confirmButton.Clicked += this.ConfirmNC_Clicked;
                confirmButton.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
                stackLayout.Children.Add(confirmButton);

                scrollView.Content = stackLayout;
                return scrollView;
            });
        }

        /// <summary>
        /// Body of the single full-complete confirmation. Its button runs ConfirmComplete_Clicked,
        /// which calls VerifyEndActivity(false, true).
        /// </summary>
        private View CreateFullyCompleteContent()
        {
            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White
            };

            var stackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10),
                WidthRequest = 150
            };

            var questionLabel = new Label
            {
                Text = "Do you want fully complete operation and stop this activity?",
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("LabelGreyFieldStyle"),
                HeightRequest = 60,
                Margin = new Thickness(5)
            };
            stackLayout.Children.Add(questionLabel);

            var completeButton = new SfButton
            {
                Text = "Fully Complete",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 55,
                VerticalOptions = LayoutOptions.End
            };
            completeButton.Clicked += ConfirmComplete_Clicked;
            completeButton.FontFamily = (string)FindResource("RobotoFontBold");
            completeButton.BackgroundColor = (Color)FindResource("ObbezoLightGrey");
            completeButton.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
            completeButton.TextColor = (Color)FindResource("ObbezoGreen");
            completeButton.BorderColor = (Color)FindResource("ObbezoGrey");
            completeButton.BorderWidth = 2;
            completeButton.FontAttributes = FontAttributes.Bold;
            completeButton.CornerRadius = new Thickness(8);
            completeButton.Margin = new Thickness(0, 15, 0, 5);
            completeButton.Padding = new Thickness(0);
            stackLayout.Children.Add(completeButton);

            scrollView.Content = stackLayout;
            return scrollView;
        }

        
        private sealed partial class dr {
            
            /// <summary>
            /// Body of the multi-complete confirmation. It shows a bound message, a read-only card
            /// for every operation in MultiStartList and a Fully Complete button that awaits
            /// MultiCompleteActivities.
            /// </summary>
            internal object LoadDataTemplate() {
                var layout = new StackLayout {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10)
                };
                
                var list = new SfListView {
                    ItemSize = 64,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 270,
                    Margin = new Thickness(10)
                };
                
                var nameScope = new NameScope();
                NameScope.SetNameScope(layout, nameScope);
                ((INameScope)nameScope).RegisterName("multiList", list);
                if (list.StyleId == null) {
                    list.StyleId = "multiList";
                }
                
                var label = new Label {
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)FindResource("LabelOrangeTitleStyle"),
                    Margin = new Thickness(5, 0, 5, 0)
                };
                label.SetBinding(Label.TextProperty, "MultiCompleteText");
                layout.Children.Add(label);
                
                list.SetBinding(SfListView.ItemsSourceProperty, "MultiStartList");
                
                var itemTemplate = new DataTemplate();
                // This extends the chain of parents for the row template, placing the newest
                // elements first. With the page as the only parent, the array has length 4:
                // template, list, layout, page.
                var itemParents = new object[parentValues.Length + 3];
                Array.Copy(parentValues, 0, itemParents, 3, parentValues.Length);
                itemParents[0] = itemTemplate;
                itemParents[1] = list;
                itemParents[2] = layout;
                var itemTemplateContext = new dt();
                itemTemplateContext.parentValues = itemParents;
                itemTemplateContext.root = root;
                ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateContext.LoadDataTemplate;
                list.ItemTemplate = itemTemplate;
                layout.Children.Add(list);
                
                var button = new SfButton {
                    Text = "Fully Complete",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 55,
                    VerticalOptions = LayoutOptions.End,
                    FontFamily = (string)FindResource("RobotoFontBold"),
                    BackgroundColor = (Color)FindResource("ObbezoLightGrey")
                };
                button.Clicked += root.ConfirmMultiComplete_Clicked;
                button.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
                button.TextColor = (Color)FindResource("ObbezoGreen");
                button.BorderColor = (Color)FindResource("ObbezoGrey");
                button.BorderWidth = 2;
                button.FontAttributes = FontAttributes.Bold;
                button.SetValue(SfBorder.CornerRadiusProperty, new Thickness(8));
                button.Margin = new Thickness(0, 15, 0, 5);
                button.Padding = new Thickness(0);
                layout.Children.Add(button);
                
                return layout;
            }
            
            /// <summary>
            /// Walks the parent chain in order and uses the first VisualElement whose Resources
            /// holds the key. Non-visual entries such as the DataTemplate are skipped. If no parent
            /// has the key, the application dictionary is checked, and null is returned when the
            /// key is missing there too.
            /// </summary>
            private object FindResource(string key) {
                object value;
                foreach (var parent in parentValues) {
                    var element = parent as VisualElement;
                    if (element != null && element.Resources.TryGetValue(key, out value)) {
                        return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                return null;
            }
        }

        /// <summary>
        /// Builds a two-column card like CreateOperationItem's but without the quantity entry. The
        /// works order number and ID share the top row, and the details span both columns below
        /// them.
        /// </summary>
        private DataTemplate CreateOperationCardTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var woNumberLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = FindStyle("LabelEntryTitleStyle"),
                    Margin = new Thickness(5, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Start
                };
                woNumberLabel.SetBinding(Label.TextProperty, "WONumber");
                grid.Children.Add(woNumberLabel, 0, 0);

                var idLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = FindStyle("LabelGreyFieldStyle"),
                    Margin = new Thickness(5, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Start
                };
                idLabel.SetBinding(Label.TextProperty, "ID");
                grid.Children.Add(idLabel, 1, 0);

                var detailsLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = FindStyle("LabelGreyFieldStyle"),
                    Margin = new Thickness(5, -2, 5, 0),
                    VerticalOptions = LayoutOptions.Start
                };
                detailsLabel.SetBinding(Label.TextProperty, "OperationDetails");
                Grid.SetColumnSpan(detailsLabel, 2);
                grid.Children.Add(detailsLabel, 0, 1);

                return new Frame
                {
                    CornerRadius = 8f,
                    Margin = new Thickness(5),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    OutlineColor = Color.Gray,
                    HasShadow = false,
                    Content = grid
                };
            });
        }

        /// <summary>
        /// This is the strict lookup. Unlike FindResource, a key missing from both dictionaries
        /// throws KeyNotFoundException naming the key, and a value that is not a Style throws
        /// InvalidCastException.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (Style)value;

            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        DataTemplate CreateStopOperationMessageTemplate()
        {
            // Body of the success popup. That popup's IsOpen is bound to SuccessPopup, so the
            // ViewModel, not a handler, decides when it shows.
            return new DataTemplate(() =>
            {
                var message = new Label
                {
                    Text = "Activity stopped/paused successfully.",
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Style = FindStyle("LabelGreenTitleStyle"),
                    HeightRequest = 80d,
                    Margin = new Thickness(5d)
                };

                var layout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10d)
                };
                layout.Children.Add(message);
                return layout;
            });
        }

        DataTemplate CreateNCTypeListTemplate(DataTemplate itemTemplate)
        {
            // The list shows NCTypeList.ListValues and binds its selection to SelectedNCType. A
            // tap runs NCTypeList_ItemTapped, which stores the value and opens the confirmation.
            return new DataTemplate(() =>
            {
                var list = new SfListView
                {
                    StyleId = "NCTypeList",
                    AutoFitMode = AutoFitMode.DynamicHeight,
                    ItemTemplate = itemTemplate
                };
                list.SetBinding(SfListView.ItemsSourceProperty, new Binding("NCTypeList.ListValues"));
                list.SetBinding(SfListView.SelectedItemProperty, new Binding("SelectedNCType"));
                list.ItemTapped += NCTypeList_ItemTapped;

                var layout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(30d),
                    WidthRequest = 100d
                };
                layout.Children.Add(list);

                return new ScrollView
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.White,
                    Content = layout
                };
            });
        }

        /// <summary>
        /// This expression-bodied property builds a new DataTemplate on every read. The button is
        /// disabled and has no click handler, so choosing a type goes only through the list's
        /// ItemTapped.
        /// </summary>
        DataTemplate ListValueTemplate => new DataTemplate(() =>
        {
            var button = new SfButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 55d,
                VerticalOptions = LayoutOptions.End,
                IsEnabled = false,
                FontFamily = (string)GetStaticResource("RobotoFontBold"),
                BackgroundColor = (Color)GetStaticResource("ObbezoLightGrey"),
                TextColor = (Color)GetStaticResource("ObbezoOrange"),
                BorderColor = (Color)GetStaticResource("ObbezoGrey"),
                BorderWidth = 2d,
                FontAttributes = FontAttributes.Bold,
                CornerRadius = new Thickness(8d),
                Margin = new Thickness(0d, 5d, 0d, 5d),
                Padding = new Thickness(0d)
            };
            button.SetBinding(SfButton.TextProperty, "ListValue");
            button.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");

            return new ViewCell { View = button };
        });

        /// <summary>
        /// Uses the same lookup as GetResource: the page first, then the application indexer, which
        /// throws on a missing key.
        /// </summary>
        object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
        private sealed partial class di
        {
            /// <summary>
            /// Back-reference to the page, set in InitializeComponent. It gives the template access
            /// to the page's handlers and Resources.
            /// </summary>
            internal OperationDetail root;
        }

        private sealed partial class dm
        {
            /// <summary>
            /// Set in InitializeComponent, where dm is created for the multi-quantity popup.
            /// </summary>
            internal OperationDetail root;
        }

        private sealed partial class dr
        {
            /// <summary>
            /// Parent chain searched by FindResource. InitializeComponent starts it with only the
            /// page.
            /// </summary>
            internal object[] parentValues;
            internal OperationDetail root;
        }

        /// <summary>
        /// Row of the quantity dialog's list: the operation with its own quantity entry.
        /// </summary>
        private sealed class dn
        {
            /// <summary>
            /// The page whose CreateOperationItem builds each row.
            /// </summary>
            internal OperationDetail root;

            internal object LoadDataTemplate()
            {
                // Builds a fresh card with an entry each time, so no row shares controls with
                // another.
                return root.CreateOperationItem();
            }
        }

        /// <summary>
        /// Row of the multi-complete confirmation list: the operation card without an entry.
        /// </summary>
        private sealed class dt
        {
            internal object[] parentValues;
            internal OperationDetail root;

            internal object LoadDataTemplate()
            {
                // Creates a new card template for every row and immediately builds its content.
                return root.CreateOperationCardTemplate().CreateContent();
            }
        }

        /// <summary>
        /// All of these controls are created in InitializeComponent. The handlers that use them
        /// rely on that method having run first.
        /// </summary>
        private Editor comment;
        private SfPopupLayout popUpEnd;
        private SfPopupLayout popUpQuantity;
        private SfPopupLayout popUpReason;
        private SfPopupLayout popUpConfirm;
        private SfPopupLayout popUpCompleteConfirm;
        private SfPopupLayout popUpMultiQuantity;
        private SfPopupLayout popUpMultiCompleteConfirm;
        private SfPopupLayout popUpNC;
        private SfBusyIndicator busyindicator;

        /// <summary>
        /// One button per stop reason; the button's click picks the reason.
        /// </summary>
        private object LoadStopReasonItemTemplate()
        {
            // The reason template returns a ViewCell, and only its View, the reason button itself,
            // is handed to the list as the row.
            return ((ViewCell)CreateReasonDataTemplate().CreateContent()).View;
        }

        /// <summary>
        /// Builds the page in code: the operation details, its timer, machine choice, comment and
        /// action buttons, the popups of the stop/complete/non-conformance steps, and a busy layer
        /// shown while IsBusy is true.
        /// </summary>
        private void InitializeComponent()
        {
            var booleanInverter = new BooleanInverter();
            Resources = new ResourceDictionary();
            Resources.Add("BooleanInverter", booleanInverter);
            Title = "Operation Detail";
            Padding = new Thickness(0);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            var detailLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutFlags(detailLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(detailLayout, new Rectangle(0, 0, 1, 1));
            detailLayout.SetBinding(IsVisibleProperty, new Binding("IsBusy", converter: booleanInverter));

            // Works order and operation header.
            var headerGrid = new Grid { Padding = new Thickness(0) };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });

            var sequenceBox = new BoxView { CornerRadius = new CornerRadius(4), Margin = new Thickness(1, 1, 0, 1) };
            sequenceBox.SetBinding(BackgroundColorProperty, "Operation.OperationStatusBG");
            headerGrid.Children.Add(sequenceBox, 0, 0);
            var sequenceLabel = new Label { Style = FindResource("LabelWhiteMediumFieldStyle") as Style, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            sequenceLabel.SetBinding(Label.TextProperty, "Operation.SequenceNo");
            headerGrid.Children.Add(sequenceLabel, 0, 0);

            var worksOrderLabel = new Label { Style = FindResource("LabelFieldValueStyle") as Style, Margin = new Thickness(5, 5, 0, 0), LineBreakMode = LineBreakMode.TailTruncation, VerticalOptions = LayoutOptions.Center };
            worksOrderLabel.SetBinding(Label.TextProperty, new Binding("WorkOrder.WONumber", stringFormat: "{0}"));
            headerGrid.Children.Add(worksOrderLabel, 1, 0);

            var timerLabel = new Label { Style = FindResource("LabelWhiteMediumFieldStyle") as Style, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 2, 5, 2) };
            timerLabel.SetBinding(Label.TextProperty, "CurrentActiveTime");
            timerLabel.SetBinding(BackgroundColorProperty, "TimerBG");
            timerLabel.SetBinding(IsVisibleProperty, "OperationActive");
            headerGrid.Children.Add(timerLabel, 2, 0);

            var worksOrderNameLabel = new Label { Style = FindResource("LabelGreyFieldStyle") as Style, Margin = new Thickness(10, 0, 10, 0), LineBreakMode = LineBreakMode.TailTruncation };
            worksOrderNameLabel.SetBinding(Label.TextProperty, "WorkOrder.WOName");
            Grid.SetColumnSpan(worksOrderNameLabel, 3);
            headerGrid.Children.Add(worksOrderNameLabel, 0, 1);

            var operationIdLabel = new Label { Style = FindResource("LabelFieldValueStyle") as Style, Margin = new Thickness(10, 0, 10, 0), LineBreakMode = LineBreakMode.TailTruncation };
            operationIdLabel.SetBinding(Label.TextProperty, "Operation.ID");
            Grid.SetColumnSpan(operationIdLabel, 2);
            headerGrid.Children.Add(operationIdLabel, 0, 2);

            var quantityLabel = new Label { Style = FindResource("LabelGreyFieldStyle") as Style, HorizontalOptions = LayoutOptions.End, Margin = new Thickness(0, 0, 10, 0) };
            quantityLabel.SetBinding(Label.TextProperty, "Operation.OperationsCompletedCount");
            headerGrid.Children.Add(quantityLabel, 2, 2);

            var operationDetailsLabel = new Label { Style = FindResource("LabelGreyFieldStyle") as Style, Margin = new Thickness(10, 0, 10, 5), LineBreakMode = LineBreakMode.WordWrap };
            operationDetailsLabel.SetBinding(Label.TextProperty, "Operation.OperationDetails");
            Grid.SetColumnSpan(operationDetailsLabel, 3);
            headerGrid.Children.Add(operationDetailsLabel, 0, 3);

            detailLayout.Children.Add(new Frame
            {
                CornerRadius = 8,
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.Gray,
                HasShadow = false,
                Content = headerGrid
            });

            // Machine choice for machine-resource operations: either the machine group or one
            // machine of the list.
            var machineLayout = new StackLayout { Margin = new Thickness(10, 0, 10, 0) };
            machineLayout.SetBinding(IsVisibleProperty, "MachineGroupSelect");
            machineLayout.SetBinding(HeightRequestProperty, "OperationMachineStackHeight");
            var machineGroupLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            var machineGroupCheck = new CheckBox { Color = (Color)FindResource("ObbezoBlue") };
            machineGroupCheck.SetBinding(CheckBox.IsCheckedProperty, new Binding("UseMachineGroup", BindingMode.TwoWay));
            machineGroupCheck.CheckedChanged += MachineGroup_CheckedChanged;
            machineGroupLayout.Children.Add(machineGroupCheck);
            var machineGroupLabel = new Label { Style = FindResource("LabelGreyFieldStyle") as Style, VerticalOptions = LayoutOptions.Center };
            machineGroupLabel.SetBinding(Label.TextProperty, "MachineGroupCheckText");
            machineGroupLayout.Children.Add(machineGroupLabel);
            machineLayout.Children.Add(machineGroupLayout);
            var machineCombo = new SfComboBox { Watermark = "Select Machine", DisplayMemberPath = "Reference", IsEditableMode = false, HeightRequest = 40 };
            machineCombo.SetBinding(SfComboBox.DataSourceProperty, "Machines");
            machineCombo.SetBinding(SfComboBox.SelectedItemProperty, new Binding("SelectedMachine", BindingMode.TwoWay));
            machineCombo.SetBinding(IsVisibleProperty, "ShowMachineDropDown");
            machineLayout.Children.Add(machineCombo);
            detailLayout.Children.Add(machineLayout);

            // Comment, saved with the save icon; the other icon marks unsaved text.
            var commentGrid = new Grid { Margin = new Thickness(10, 0, 10, 0) };
            commentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            commentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            comment = new Editor { Placeholder = "Comment", HeightRequest = 100, Style = FindResource("EditorStyle") as Style };
            comment.TextChanged += Notes_TextChanged;
            comment.Focused += comment_Focused;
            comment.Unfocused += comment_Unfocused;
            commentGrid.Children.Add(comment, 0, 0);
            var saveIcon = new Label { Text = "Save", TextColor = (Color)FindResource("ObbezoGreen"), HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            saveIcon.SetBinding(IsVisibleProperty, "SaveIconVisible");
            var unsaveIcon = new Label { Text = "Save", TextColor = (Color)FindResource("ObbezoOrange"), HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            unsaveIcon.SetBinding(IsVisibleProperty, "UnsaveIconVisible");
            var saveTap = new TapGestureRecognizer();
            saveTap.Tapped += SaveComment;
            unsaveIcon.GestureRecognizers.Add(saveTap);
            commentGrid.Children.Add(saveIcon, 1, 0);
            commentGrid.Children.Add(unsaveIcon, 1, 0);
            detailLayout.Children.Add(commentGrid);

            // Actions.
            var buttonGrid = new Grid { Margin = new Thickness(5) };
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var startButton = new Button { Text = "START", Style = FindResource("ButtonGreenButtonStyle") as Style, CornerRadius = 8 };
            startButton.SetBinding(Button.CommandProperty, "StartOperationCommand");
            startButton.SetBinding(IsEnabledProperty, "StartButtonEnabled");
            buttonGrid.Children.Add(startButton, 0, 0);

            var reworkButton = new Button { Text = "REWORK", Style = FindResource("ButtonGrayButtonStyle") as Style, CornerRadius = 8 };
            reworkButton.SetBinding(Button.CommandProperty, "StartReworkCommand");
            reworkButton.SetBinding(IsEnabledProperty, "ReworkButtonEnabled");
            buttonGrid.Children.Add(reworkButton, 1, 0);

            var endButton = new Button { Text = "STOP/PAUSE", Style = FindResource("ButtonGreenButtonStyle") as Style, CornerRadius = 8 };
            endButton.Clicked += EndButton_Clicked;
            endButton.SetBinding(IsEnabledProperty, "EndButtonEnabled");
            buttonGrid.Children.Add(endButton, 2, 0);

            var addMultiStartButton = new Button { Text = "Add To Multi Start", Style = FindResource("ButtonGrayButtonStyle") as Style, CornerRadius = 8 };
            addMultiStartButton.SetBinding(Button.CommandProperty, "AddMultiStartOp");
            addMultiStartButton.SetBinding(IsEnabledProperty, "StartButtonEnabled");
            buttonGrid.Children.Add(addMultiStartButton, 0, 1);

            var multiStartButton = new Button { Text = "Multi Start", Style = FindResource("ButtonGrayButtonStyle") as Style, CornerRadius = 8 };
            multiStartButton.SetBinding(Button.CommandProperty, "GoToMultiStart");
            buttonGrid.Children.Add(multiStartButton, 1, 1);

            var notesButton = new Button { Text = "Operation Notes", Style = FindResource("ButtonGrayButtonStyle") as Style, CornerRadius = 8 };
            notesButton.Clicked += AddOperationNote_Clicked;
            notesButton.SetBinding(IsVisibleProperty, "OperationNotesEnabled");
            buttonGrid.Children.Add(notesButton, 2, 1);

            detailLayout.Children.Add(buttonGrid);

            var scrollView = new ScrollView { Content = detailLayout };
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            rootLayout.Children.Add(scrollView);

            // Popups of the stop, complete and non-conformance steps.
            popUpEnd = CreatePopup(new DataTemplate(new di { root = this }.LoadDataTemplate), 400);
            popUpEnd.PopupView.SetBinding(HeightRequestProperty, "StopPopUpHeight");
            popUpQuantity = CreatePopup(new DataTemplate(CreateQuantityCompleteView), 250);
            popUpReason = CreatePopup(new DataTemplate(LoadStopReasonTemplate), 450);
            popUpConfirm = CreatePopup(CreateEndNCTemplate(), 220);
            popUpCompleteConfirm = CreatePopup(new DataTemplate(CreateFullyCompleteContent), 220);
            popUpMultiQuantity = CreatePopup(new DataTemplate(new dm { root = this }.LoadDataTemplate), 520);
            popUpMultiCompleteConfirm = CreatePopup(new DataTemplate(new dr { root = this, parentValues = new object[] { this } }.LoadDataTemplate), 480);
            popUpNC = CreatePopup(CreateNCTypeListTemplate(ListValueTemplate), 450);
            var popUpSuccess = CreatePopup(CreateStopOperationMessageTemplate(), 150);
            popUpSuccess.SetBinding(SfPopupLayout.IsOpenProperty, "SuccessPopup");
            foreach (var popup in new[] { popUpEnd, popUpQuantity, popUpReason, popUpConfirm, popUpCompleteConfirm, popUpMultiQuantity, popUpMultiCompleteConfirm, popUpNC, popUpSuccess })
                rootLayout.Children.Add(popup);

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
                Title = "Loading Operation...",
                AnimationType = AnimationTypes.MovieTimer,
                Scale = 1.5,
                BackgroundColor = Color.Transparent,
                TextColor = (Color)FindResource("ObbezoGreen"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            busyLayout.Children.Add(busyindicator);
            rootLayout.Children.Add(busyLayout);

            Content = rootLayout;
        }

        /// <summary>
        /// A popup without header or footer whose body is made from the given template each time
        /// it opens.
        /// </summary>
        private SfPopupLayout CreatePopup(DataTemplate contentTemplate, double height)
        {
            // The popup has no header or footer, a fixed width of 400 and a caller-given height.
            // It has no animation, so opening and closing are immediate.
            var popup = new SfPopupLayout
            {
                PopupView = new PopupView
                {
                    ShowHeader = false,
                    ShowFooter = false,
                    HeightRequest = height,
                    WidthRequest = 400,
                    AnimationMode = AnimationMode.None,
                    ContentTemplate = contentTemplate
                }
            };
            // The All flags with bounds (0, 0, 1, 1) make the popup layer cover the whole root
            // AbsoluteLayout in proportional units.
            AbsoluteLayout.SetLayoutFlags(popup, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(popup, new Rectangle(0, 0, 1, 1));
            return popup;
        }
    }
}

