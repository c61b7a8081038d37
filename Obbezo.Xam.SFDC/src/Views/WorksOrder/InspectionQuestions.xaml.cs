/*
 * Builds and drives a page of inspection questions for a work order. Each constructor stores the
 * caller's callbacks and identifiers on the view model and then calls LoadData. LoadData attaches
 * a cell template built in code to the question list and asks the view model to load the
 * questions. Each cell holds one input control per answer type, and each control is shown only
 * while its matching flag on the bound question is true. The photo buttons and the confirm button
 * pass their results to the view model, and every handler sends exceptions to the error handler
 * resolved from the container.
 */
using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using Xamarin.Forms;
using System;
using Autofac;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using Obbezo.Xam.SFDC.Controls;
using System.Collections.Generic;
using Plugin.Media;
using Syncfusion.XForms.Buttons;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms.Internals;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InspectionQuestions : ViewPage<InspectionQuestionsVM>
    {
        /// <summary>
        /// Constructor called by Activity
        /// </summary>
        /// <param name="startActivityAction">StartActivity</param>
        public InspectionQuestions(Action startActivityAction, WorkOrder workOrder, long siWorksOrderLineID)
        {
            // Construction errors are caught here and not rethrown, so the caller still gets the
            // page object even when InitializeComponent or a view model assignment failed part
            // way.
            try
            {
                InitializeComponent();

                // This overload targets a works order line, so the line id comes from the caller
                // and the operation id is fixed to 0. The operation overloads do the reverse.
                ViewModel.StartActivityAction = startActivityAction;
                ViewModel.WorkOrder = workOrder;
                ViewModel.SiWorksOrderLineID = siWorksOrderLineID;
                ViewModel.SiOperationID = 0;

                // LoadData is async void and returns at its first await, so this constructor
                // finishes before the questions arrive. Errors raised inside LoadData are handled
                // by its own catch, not by the one below.
                LoadData();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// If siOperation is null, reading SiOperationID throws a NullReferenceException. The catch
        /// below passes it to the error handler and LoadData never runs.
        /// </summary>
        public InspectionQuestions(Action startActivityAction, WorkOrder workOrder, Operation siOperation)
        {
            try
            {
                InitializeComponent();

                ViewModel.StartActivityAction = startActivityAction;
                ViewModel.WorkOrder = workOrder;
                ViewModel.SiWorksOrderLineID = 0;
                ViewModel.SiOperationID = siOperation.SiOperationID;

                LoadData();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Unlike the other overloads, this one fills StartActivityWithNoSupplementaryOperations
        /// rather than StartActivityAction, and it records the rework flag before loading.
        /// </summary>
        public InspectionQuestions(Action<List<Operation>, bool> startActivityAction, WorkOrder workOrder, Operation siOperation, bool rework)
        {
            try
            {
                InitializeComponent();

                ViewModel.StartActivityWithNoSupplementaryOperations = startActivityAction;
                ViewModel.WorkOrder = workOrder;
                ViewModel.SiWorksOrderLineID = 0;
                ViewModel.SiOperationID = siOperation.SiOperationID;
                ViewModel.IsRework = rework;

                LoadData();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// This overload supplies an end-of-activity callback that takes a decimal, together with
        /// the quantity to complete. The operation is passed as a bare id here instead of an
        /// Operation object.
        /// </summary>
        public InspectionQuestions(Action<decimal> endActivityAction, decimal qtyToComplete, WorkOrder workOrder, long SiOperationID)
        {
            try
            {
                InitializeComponent();

                ViewModel.EndActivityAction = endActivityAction;
                ViewModel.WorkOrder = workOrder;
                ViewModel.SiWorksOrderLineID = 0;
                ViewModel.SiOperationID = SiOperationID;
                ViewModel.QtyToComplete = qtyToComplete;

                LoadData();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        private async void LoadData()
        {
            try
            {
                // The list shows each question with the input its type asks for.
                nspectionQuestionList.ItemTemplate = new DataTemplate(LoadDataTemplate);
                // The template is assigned before the load is awaited, so every question the view
                // model adds to the list is rendered through LoadDataTemplate.
                await ViewModel.LoadData();           
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Callback called when Take Photo button is clicked
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Event arguments</param>
        private async void TakePhoto_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The media plugin must be initialised before its availability flags are read.
                // Awaiting this ensures IsCameraAvailable and IsTakePhotoSupported reflect the
                // device.
                await CrossMedia.Current.Initialize();

                // When there is no camera or capture is unsupported, the click simply does nothing
                // and shows no message.
                if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
                {
                    // SaveToAlbum false keeps the picture out of the device gallery, and the rear
                    // camera is preferred for photographing the inspected item.
                    var photo = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        SaveToAlbum = false,
                        DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear
                    });

                    // The plugin returns null when the user cancels the camera, so a cancelled
                    // capture changes nothing.
                    if (photo != null)
                    {
                        // The button was created inside a list cell, so its BindingContext is that
                        // cell's question. This tells the view model which question the photo
                        // answers. If the sender is not an SfButton, the cast yields null and the
                        // resulting exception goes to the handler.
                        ViewModel.PhotoSelected(photo, (sender as SfButton).BindingContext as InspectionQuestion);
                    }
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Callback called when Select Photo button is clicked
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Event arguments</param>
        private async void SelectPhoto_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Picking from the gallery is gated only on IsPickPhotoSupported. When it is false
                // the click does nothing.
                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    var photo = await CrossMedia.Current.PickPhotoAsync();

                    // As with the camera, a null result means the user closed the picker without
                    // choosing.
                    if (photo != null)
                    {
                        ViewModel.PhotoSelected(photo, (sender as SfButton).BindingContext as InspectionQuestion);
                    }
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Choosing an answer counts as activity, so the automatic logout starts again.
        /// </summary>
        private void SfComboBox_Focused(object sender, FocusEventArgs e)
        {
            App.ResetAutoLogout();
        }

        /// <summary>
        /// Callback called when Conform button is clicked
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Event arguments</param>
        private async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from the awaited confirm command surface here and are passed to the
                // error handler.
                await ViewModel.OnConfirmCommand();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// This constructor only builds the XAML UI. It sets no view model values and never calls
        /// LoadData, so the question list gets no item template from it.
        /// </summary>
        public InspectionQuestions()
        {
            InitializeComponent();
        }

        private object GetResource(string key)
        {
            // Page-level resources win over application-wide ones. A key missing from both makes
            // the application dictionary's indexer throw KeyNotFoundException.
            return Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];
        }

        /// <summary>
        /// The DataTemplate calls this once for each cell it creates. Every cell therefore gets its
        /// own controls and its own handler subscriptions, and all string bindings resolve against
        /// that cell's question item.
        /// </summary>
        private object LoadDataTemplate()
        {
            #region Header Section
            var grdMain = new Grid()
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            grdMain.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });

            ///First Row
            var grdHeader = new Grid()
            {
                Padding = new Thickness(0)
            };


            // In the header grid, row 0 holds the question number and text and row 1 holds the
            // answer input. Column 0 is 30 units wide for the number badge and the mandatory
            // marker.
            grdHeader.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            grdHeader.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

            grdHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") });
            grdHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

            // This grey rounded box sits under the question number in row 0, column 0, so together
            // they form a numbered badge.
            var bxBackground = new BoxView()
            {
                BackgroundColor = (Color)GetResource("ObbezoGrey"),
                CornerRadius = (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString("4"),
                Margin = new Thickness(0, 0, 0, 1)
            };
            Grid.SetRow(bxBackground, 0);
            Grid.SetColumn(bxBackground, 0);
            Grid.SetRowSpan(bxBackground, 1);

            grdHeader.Children.Add(bxBackground);

            Label lblQuestionOrder = new Label()
            {
                Style = (Style)GetResource("LabelWhiteMediumFieldStyle"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(lblQuestionOrder, 0);
            Grid.SetColumn(lblQuestionOrder, 0);
            // Binding paths are plain strings checked only at runtime. A path that does not match
            // a property on the question leaves the control empty without any error.
            lblQuestionOrder.SetBinding(Label.TextProperty, "QuestionOrder");

            grdHeader.Children.Add(lblQuestionOrder);

            Label lblQuestionText = new Label()
            {
                Style = (Style)GetResource("LabelFieldItalicValueStyle"),
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(lblQuestionText, 0);
            Grid.SetColumn(lblQuestionText, 1);
            Grid.SetColumnSpan(lblQuestionText, 2);
            lblQuestionText.SetBinding(Label.TextProperty, "QuestionText");

            grdHeader.Children.Add(lblQuestionText);

            // A dark red bar below the number badge that appears only when the question's
            // IsMandatory is true.
            var bxMandatory = new BoxView()
            {
                BackgroundColor = (Color)GetResource("ObbezoDarkRed"),
                Margin = new Thickness(5, 10, 5, 10),
                CornerRadius = (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString("4")
            };
            Grid.SetRow(bxMandatory, 1);
            Grid.SetColumn(bxMandatory, 0);

            bxMandatory.SetBinding(IsVisibleProperty, "IsMandatory");

            grdHeader.Children.Add(bxMandatory);

            var entryBox = new Entry()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                MinimumWidthRequest = 500
            };
            Grid.SetRow(entryBox, 1);
            Grid.SetColumn(entryBox, 1);
            Grid.SetColumnSpan(entryBox, 2);

            // The free-text and numeric entries both bind Text to the same Answer property.
            // Whichever one is visible edits that single value.
            entryBox.SetBinding(IsVisibleProperty, "IsFreeText");
            entryBox.SetBinding(Entry.TextProperty, "Answer");
            grdHeader.Children.Add(entryBox);

            // The numeric keyboard is only an input hint; the value still reaches Answer as text.
            var numEntry = new Entry()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                Keyboard = (Keyboard)new KeyboardTypeConverter().ConvertFromInvariantString("Numeric")
            };
            Grid.SetRow(numEntry, 1);
            Grid.SetColumn(numEntry, 1);

            numEntry.SetBinding(IsVisibleProperty, "IsNumber");
            numEntry.SetBinding(Entry.TextProperty, "Answer");
            grdHeader.Children.Add(numEntry);

            Label lblUnit = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)GetResource("LabelGreyFieldStyle"),
            };
            Grid.SetRow(lblUnit, 1);
            Grid.SetColumn(lblUnit, 2);

            // The unit label shares the IsNumber flag, so the unit appears beside the numeric
            // entry only for numeric questions.
            lblUnit.SetBinding(IsVisibleProperty, "IsNumber");
            lblUnit.SetBinding(Label.TextProperty, "Unit");
            grdHeader.Children.Add(lblUnit);

            // The date picker shows day/month/year and binds to DateAnswer. The time picker next
            // to it shares IsDateTime but writes to a separate TimeAnswer.
            var dtPick = new DatePicker()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Format = "dd/MM/yyyy"
            };
            Grid.SetRow(dtPick, 1);
            Grid.SetColumn(dtPick, 1);

            dtPick.SetBinding(IsVisibleProperty, "IsDateTime");
            dtPick.SetBinding(DatePicker.DateProperty, "DateAnswer");
            grdHeader.Children.Add(dtPick);

            var timePick = new TimePicker()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Format = "hh/mm/ss"
            };
            Grid.SetRow(timePick, 1);
            Grid.SetColumn(timePick, 2);

            timePick.SetBinding(IsVisibleProperty, "IsDateTime");
            timePick.SetBinding(TimePicker.TimeProperty, "TimeAnswer");
            grdHeader.Children.Add(timePick);

            // Single-choice questions use this picker. Its options come from AnswerDefinitionList
            // and the chosen item is bound to SingleSelectAnswer.
            var cmbBox = new Controls.BindablePicker()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 0, 5, 0),
                WidthRequest = 500
            };
            Grid.SetRow(cmbBox, 1);
            Grid.SetColumn(cmbBox, 1);
            Grid.SetColumnSpan(cmbBox, 2);

            cmbBox.SetBinding(IsVisibleProperty, "IsSelection");
            cmbBox.SetBinding(Controls.BindablePicker.SelectedItemProperty, "SingleSelectAnswer");
            cmbBox.SetBinding(Controls.BindablePicker.ItemsSourceProperty, "AnswerDefinitionList");

            grdHeader.Children.Add(cmbBox);


            // Multi-choice questions use this token-mode combo box. It reads the same
            // AnswerDefinitionList as the single picker, filters typed text by prefix, caps the
            // drop-down at 250 units, and shows the watermark while nothing is chosen.
            Syncfusion.XForms.ComboBox.SfComboBox mcmbBox = new Syncfusion.XForms.ComboBox.SfComboBox()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 0, 5, 0),
                MultiSelectMode = Syncfusion.XForms.ComboBox.MultiSelectMode.Token,
                IsSelectedItemsVisibleInDropDown = false,
                MinimumWidthRequest = 500,
                IsEditableMode = true,
                AllowFiltering = true,
                MaximumDropDownHeight = 250,
                SuggestionMode = Syncfusion.XForms.ComboBox.SuggestionMode.StartsWith,
                Watermark = "- Select -",
                WatermarkColor = (Color)GetResource("ObbezoGrey"),
                FontFamily = (string)GetResource("RobotoFont"),
                TextColor = (Color)GetResource("ObbezoGrey"),
                DropDownItemFontFamily = (string)GetResource("RobotoFont"),
            };
            Grid.SetRow(mcmbBox, 1);
            Grid.SetColumn(mcmbBox, 1);
            Grid.SetColumnSpan(mcmbBox, 2);

            mcmbBox.SetBinding(IsVisibleProperty, "IsSelectionMany");
            mcmbBox.SetBinding(Syncfusion.XForms.ComboBox.SfComboBox.DataSourceProperty, "AnswerDefinitionList");
            // The selected tokens are bound through the combo box's Text to MultiSelectAnswer, not
            // to a collection.
            mcmbBox.SetBinding(Syncfusion.XForms.ComboBox.SfComboBox.TextProperty, "MultiSelectAnswer");

            grdHeader.Children.Add(mcmbBox);

            // Yes and No are two independent checkboxes bound to YesAnswer and NoAnswer. The
            // template itself does not clear one when the other is checked.
            var tgYes = new Syncfusion.XForms.Buttons.SfCheckBox()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(tgYes, 1);
            Grid.SetColumn(tgYes, 1);

            tgYes.SetBinding(IsVisibleProperty, new Binding("IsYesNo", BindingMode.TwoWay));
            tgYes.SetBinding(Syncfusion.XForms.Buttons.ToggleButton.IsCheckedProperty, "YesAnswer");
            tgYes.Text = "Yes";
            grdHeader.Children.Add(tgYes);

            var tgNo = new Syncfusion.XForms.Buttons.SfCheckBox()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(tgNo, 1);
            Grid.SetColumn(tgNo, 2);

            tgNo.SetBinding(IsVisibleProperty, new Binding("IsYesNo", BindingMode.TwoWay));
            tgNo.SetBinding(Syncfusion.XForms.Buttons.ToggleButton.IsCheckedProperty, "NoAnswer");
            tgNo.Text = "No";
            grdHeader.Children.Add(tgNo);

            // Time-period questions use this picker. Its selected item is bound to
            // TimePeriodAnswer through the SfPicker SelectedItem property.
            var sfTimePick = new Controls.TimePeriodPicker()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(sfTimePick, 1);
            Grid.SetColumn(sfTimePick, 1);
            Grid.SetColumnSpan(sfTimePick, 2);
            sfTimePick.SetBinding(IsVisibleProperty, "IsTimePeriod");
            sfTimePick.SetBinding(Syncfusion.SfPicker.XForms.SfPicker.SelectedItemProperty, "TimePeriodAnswer");

            grdHeader.Children.Add(sfTimePick);

            // The take-photo button sits in row 1, column 1 and shows only for photo questions.
            // Each cell subscribes the page's handler, which reads the question from the sender
            // rather than from any page field.
            var BtnTake = new Syncfusion.XForms.Buttons.SfButton()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 5, 0, 0),
                BackgroundColor = Color.White,
                BorderColor = (Color)GetResource("ObbezoGrey"),
                BorderWidth = 2,
                CornerRadius = 8,
                Padding = new Thickness(0),
            };
            Grid.SetRow(BtnTake, 1);
            Grid.SetColumn(BtnTake, 1);

            BtnTake.SetBinding(IsVisibleProperty, "IsPhoto");
            BtnTake.Clicked += this.TakePhoto_Clicked;
            var StkTake = new StackLayout() { Orientation = StackOrientation.Horizontal };

            var lblTake = new Label()
            {
                Text = "Take Photo",
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                Style = (Style)GetResource("LabelGreenButtonStyle"),
                Margin = new Thickness(10, 0, 10, 0),
            };

            StkTake.Children.Add(lblTake);

            BtnTake.Content = StkTake;
            grdHeader.Children.Add(BtnTake);

            // This is the gallery counterpart of the take-photo button, placed in column 2 of the
            // same row and wired to SelectPhoto_Clicked.
            var BtnSel = new Syncfusion.XForms.Buttons.SfButton()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 5, 0, 0),
                BackgroundColor = Color.White,
                BorderColor = (Color)GetResource("ObbezoGrey"),
                BorderWidth = 2,
                CornerRadius = 8,
                Padding = new Thickness(0),
            };
            Grid.SetRow(BtnSel, 1);
            Grid.SetColumn(BtnSel, 2);

            BtnSel.SetBinding(IsVisibleProperty, "IsPhoto");
            BtnSel.Clicked += this.SelectPhoto_Clicked;
            var StkSel = new StackLayout() { Orientation = StackOrientation.Horizontal };

            var lblSel = new Label()
            {
                Text = "Select Photo",
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                Style = (Style)GetResource("LabelGreenButtonStyle"),
                Margin = new Thickness(10, 0, 10, 0),
            };

            StkSel.Children.Add(lblSel);

            BtnSel.Content = StkSel;
            grdHeader.Children.Add(BtnSel);
            #endregion

            // This area below the header shows the chosen photo while the question's ViewImage is
            // true. Its StyleId matches the name registered in the cell's name scope.
            var grdImage = new Grid()
            {
                StyleId = "ImageGrid",
                Padding = 5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Grid.SetRow(grdImage, 1);
            grdImage.SetBinding(IsVisibleProperty, new Binding("ViewImage", BindingMode.TwoWay));

            // A 1-unit row holds the thin grey divider, and a 200-unit row holds the image, which
            // matches the image's HeightRequest of 200.
            grdImage.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1") });
            grdImage.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("200") });


            grdImage.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

            BoxView bxAnswerImg = new BoxView()
            {
                BackgroundColor = (Color)GetResource("ObbezoGrey"),
                CornerRadius = (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString("4"),
                Margin = new Thickness(0, 0, 0, 1)
            };
            Grid.SetRow(bxAnswerImg, 0);
            Grid.SetColumn(bxAnswerImg, 0);
            Grid.SetRowSpan(bxAnswerImg, 1);

            grdImage.Children.Add(bxAnswerImg);

            var PhotoImage = new Image
            {
                StyleId = "SelectedPhotoImage",
                HeightRequest = 200,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit
            };
            Grid.SetRow(PhotoImage, 1);

            // The image source is bound to the question's property under the path spelled exactly
            // as here.
            PhotoImage.SetBinding(Image.SourceProperty, "ImgSourcce");

            grdImage.Children.Add(PhotoImage);

            grdMain.Children.Add(grdHeader);
            grdMain.Children.Add(grdImage);

            // The white bordered frame gives each question a card look, and the outer grid adds
            // spacing between cards in the list.
            var frmCard = new Frame
            {
                CornerRadius = 4,
                Margin = new Thickness(5, 5, 5, 5),
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.White,
                OutlineColor = Color.Gray,
                HasShadow = false,
                Content = grdMain
            };

            var grdCell = new Grid
            {
                Padding = new Thickness(2),
                Margin = new Thickness(1)
            };
            grdCell.Children.Add(frmCard);

            // The list template must produce a Cell, so the finished card is wrapped in a ViewCell
            // and returned.
            var viewCell = new ViewCell { View = grdCell };

            // Each cell gets its own name scope, so ImageGrid and SelectedPhotoImage can be found
            // by name from that cell without clashing with the same names in other cells.
            var nameScope = new NameScope();
            NameScope.SetNameScope(viewCell, nameScope);
            ((INameScope)nameScope).RegisterName("ImageGrid", grdImage);
            ((INameScope)nameScope).RegisterName("SelectedPhotoImage", PhotoImage);

            return viewCell;
        }
    }
}
