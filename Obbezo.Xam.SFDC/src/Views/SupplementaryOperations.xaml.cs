/*
 * Builds a two-tab page of supplementary operations for a work order. It has a Machines tab and a
 * Labour tab, each with a work-order header card, an empty-state label, a list of operation cards
 * and a CONFIRM button. The main constructor builds the visual tree in code, hands its arguments
 * to the SupplementaryOperationsVM view model, and then starts the view model's asynchronous load
 * without waiting for it. Every control binds by property path, so the view model decides what the
 * tabs show, when they are hidden while loading and what CONFIRM runs. Exceptions caught during
 * construction or loading go to the IErrorHandler resolved from the Autofac container instead of
 * propagating.
 */
using Autofac;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Core.Converters;
using Obbezo.Xam.SFDC.ViewModels.Operations;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TabView;
using System.Linq;
using Obbezo.Xam.SFDC.ViewModels.Base;
using FormsToolkit;
using Obbezo.Xam.SFDC.Core;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Essentials;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplementaryOperations : Obbezo.Xam.SFDC.Controls.ViewPage<ViewModels.Operations.SupplementaryOperationsVM>
    {
        /// <summary>
        /// The layout is built before the view model's properties are set, and loading is started
        /// last, so the view model's LoadData runs only after all four arguments have been stored.
        /// </summary>
        public SupplementaryOperations(Action<List<Models.Operation>, bool> startActivityAction,
                                       WorkOrder workOrder,
                                       Models.Operation parentOperation,
                                       bool isRework)
        {
            try
            {
                InitializeComponent();
                BuildLayout();
                // startActivityAction is only stored here; this page never invokes it itself.
                ViewModel.StartActivityAction = startActivityAction;
                ViewModel.WorkOrder = workOrder;
                ViewModel.ParentOperation = parentOperation;
                ViewModel.IsRework = isRework;

                // LoadData is async void, so the constructor returns at once and the page appears
                // before data arrives; the IsLoading binding hides the tab contents meanwhile.
                LoadData();
            }
            catch (Exception ex)
            {

                // Any exception from InitializeComponent, BuildLayout (for example a missing or
                // wrongly typed application resource) or the property setters is reported and
                // swallowed, which can leave a partly built page.
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Has its own try/catch because an exception escaping an async void method cannot be
        /// caught by the constructor that started it.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                await ViewModel.LoadData();
            }
            catch (Exception ex)
            {

                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Both tabs come from CreateTabItem and differ only in their texts, binding paths, list
        /// view and item template loader.
        /// </summary>
        private void BuildLayout()
        {
            var booleanInverter = new BooleanInverter();
            // Assigning a fresh dictionary discards any page-level resources set earlier, so
            // BooleanInverter becomes the only page resource; the same instance is also passed
            // straight to both tabs.
            Resources = new ResourceDictionary();
            Resources.Add("BooleanInverter", booleanInverter);

            this.SetBinding(TitleProperty, "Title");
            Padding = new Thickness(0);

            machineListView = new SfListView();
            labourListView = new SfListView();

            // A VisibleHeaderCount of 2 shows both tab headers at once, matching the two tabs
            // added below.
            var tabView = new SfTabView
            {
                VisibleHeaderCount = 2,
                TabHeaderBackgroundColor = GetResource<Color>("ObbezoMediumGrey"),
                Margin = new Thickness(0),
                SelectionIndicatorSettings = new SelectionIndicatorSettings
                {
                    Color = GetResource<Color>("ObbezoBlue"),
                    Position = SelectionIndicatorPosition.Bottom,
                    StrokeThickness = 3
                }
            };

            tabView.Items.Add(CreateTabItem("Machines", machineListView, "No Machine Operations", "IsMachineListEmpty", "MachineList", LoadMachineItemTemplate, booleanInverter));
            tabView.Items.Add(CreateTabItem("Labour", labourListView, "No Labour Operations", "IsLabourListEmpty", "LabourList", LoadLabourItemTemplate, booleanInverter));

            // Setting Content replaces whatever content the page held, so the tab view becomes the
            // page's whole visual tree.
            Content = tabView;
        }

        /// <summary>
        /// emptyPath and listPath are binding paths on the view model. loadItemTemplate is called
        /// whenever the list view needs a new item view.
        /// </summary>
        private SfTabItem CreateTabItem(string title, SfListView listView, string emptyText, string emptyPath, string listPath, Func<object> loadItemTemplate, IValueConverter booleanInverter)
        {
            var content = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            // Proportional flags with bounds (0, 0, 1, 1) make the stack fill the whole
            // AbsoluteLayout, with its origin at the top-left and its width and height at 100
            // percent.
            AbsoluteLayout.SetLayoutFlags(content, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(content, new Rectangle(0, 0, 1, 1));
            // BooleanInverter flips IsLoading, so the tab's contents show only while IsLoading is
            // false.
            content.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", converter: booleanInverter));

            content.Children.Add(CreateWorkOrderHeader());

            var emptyLabel = new Label
            {
                Text = emptyText,
                Style = GetResource<Style>("LabelGreenTitleStyle"),
                HorizontalOptions = LayoutOptions.Center
            };
            // The label is visible while the bound emptiness flag is true, e.g. IsMachineListEmpty
            // for the Machines tab.
            emptyLabel.SetBinding(VisualElement.IsVisibleProperty, emptyPath);
            content.Children.Add(emptyLabel);

            listView.SetBinding(SfListView.ItemsSourceProperty, listPath);
            // Every card gets the same fixed size of 80 units.
            listView.ItemSize = 80;
            listView.VerticalOptions = LayoutOptions.StartAndExpand;
            // ForIdiom gives one column on phones and two on tablets; on any other idiom it yields
            // 0, the default int.
            listView.LayoutManager = new GridLayout { SpanCount = ForIdiom(1, 2) };
            // The Func overload of DataTemplate calls loadItemTemplate each time it creates an
            // item view, so cards are fresh instances rather than shared ones.
            listView.ItemTemplate = new DataTemplate(loadItemTemplate);
            content.Children.Add(listView);

            var confirmButton = new SfButton
            {
                Text = "CONFIRM",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 55,
                VerticalOptions = LayoutOptions.End,
                FontFamily = GetResource<string>("RobotoFontBold"),
                BackgroundColor = GetResource<Color>("ObbezoLightGrey"),
                BorderColor = GetResource<Color>("ObbezoGrey"),
                BorderWidth = 2,
                FontAttributes = FontAttributes.Bold,
                CornerRadius = new Thickness(8),
                Margin = new Thickness(0, 0, 0, 5),
                Padding = new Thickness(0)
            };
            // Unlike GetResource, a dynamic resource keeps following FontLarge18 if the value
            // stored under that key changes later.
            confirmButton.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
            // Both tabs bind the same ConfirmCommand and ConfirmTextColor, so CONFIRM behaves
            // identically whichever tab is selected.
            confirmButton.SetBinding(SfButton.CommandProperty, "ConfirmCommand");
            confirmButton.SetBinding(SfButton.TextColorProperty, "ConfirmTextColor");
            content.Children.Add(confirmButton);

            var layout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            layout.Children.Add(content);

            return new SfTabItem
            {
                Title = title,
                TitleFontColor = GetResource<Color>("ObbezoGrey"),
                SelectionColor = GetResource<Color>("ObbezoBlue"),
                TitleFontAttributes = FontAttributes.Bold,
                Content = layout
            };
        }

        /// <summary>
        /// Lays out three fixed rows (30, 25, 25) and two columns: a 5-unit strip for the status
        /// bar and a star column for text. The bindings resolve through the inherited binding
        /// context, so paths such as WorkOrder.WONumber and ParentOperation.ID match the properties
        /// the constructor assigns on ViewModel.
        /// </summary>
        private static Frame CreateWorkOrderHeader()
        {
            var grid = new Grid { Padding = new Thickness(0) };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // A Button serves as a coloured strip: it spans all three rows in the narrow first
            // column and takes its colour from WOStatusBG.
            var statusBar = new Button
            {
                CornerRadius = 4,
                Margin = new Thickness(1, 1, 0, 1)
            };
            statusBar.SetBinding(VisualElement.BackgroundColorProperty, "WorkOrder.WOStatusBG");
            Grid.SetRow(statusBar, 0);
            Grid.SetColumn(statusBar, 0);
            Grid.SetRowSpan(statusBar, 3);
            grid.Children.Add(statusBar);

            var numberLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 5, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = GetResource<Style>("LabelFieldValueStyle")
            };
            numberLabel.SetBinding(Label.TextProperty, "WorkOrder.WONumber");
            Grid.SetRow(numberLabel, 0);
            Grid.SetColumn(numberLabel, 1);
            grid.Children.Add(numberLabel);

            var dueDateLabel = new Label
            {
                Margin = new Thickness(0, 5, 10, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Style = GetResource<Style>("LabelGreyFieldStyle")
            };
            // The custom format gives a two-digit day, a two-digit month and a four-digit year;
            // the slash is replaced by the current culture's date separator, not written
            // literally.
            dueDateLabel.SetBinding(Label.TextProperty, new Binding("WorkOrder.DueDate", stringFormat: "{0:dd/MM/yyyy}"));
            dueDateLabel.SetBinding(Label.TextColorProperty, "WorkOrder.DateBG");
            Grid.SetRow(dueDateLabel, 0);
            Grid.SetColumn(dueDateLabel, 2);
            grid.Children.Add(dueDateLabel);

            var nameLabel = new Label
            {
                Margin = new Thickness(10, 0, 5, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = GetResource<Style>("LabelGreyFieldStyle")
            };
            nameLabel.SetBinding(Label.TextProperty, "WorkOrder.WOName");
            Grid.SetRow(nameLabel, 1);
            Grid.SetColumn(nameLabel, 1);
            Grid.SetColumnSpan(nameLabel, 2);
            grid.Children.Add(nameLabel);

            var parentLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = GetResource<Style>("LabelGreyFieldStyle")
            };
            // The third row shows the ID of the ParentOperation passed to the constructor.
            parentLabel.SetBinding(Label.TextProperty, "ParentOperation.ID");
            Grid.SetRow(parentLabel, 2);
            Grid.SetColumn(parentLabel, 1);
            Grid.SetColumnSpan(parentLabel, 2);
            grid.Children.Add(parentLabel);

            return new Frame
            {
                CornerRadius = 4,
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.Gray,
                HasShadow = false,
                Margin = ForIdiom(new Thickness(2), new Thickness(5)),
                Content = grid
            };
        }

        /// <summary>
        /// Picks a value by Device.Idiom. Every idiom other than phone and tablet gets default(T),
        /// e.g. 0 for an int or a zero Thickness for a margin.
        /// </summary>
        private static T ForIdiom<T>(T phone, T tablet)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                default:
                    return default(T);
            }
        }

        /// <summary>
        /// Reads the application-wide resources, not the page's own. An absent key makes the
        /// indexer throw, and a value of another type fails the cast with InvalidCastException.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }



        /// <summary>
        /// Unlike the main constructor, this one does not call BuildLayout, set any view model
        /// properties or start loading; it only assigns an item template to the listView field.
        /// </summary>
        public SupplementaryOperations()
        {
            InitializeComponent();

            listView.ItemTemplate = new DataTemplate(() =>
            {
                // The card has rows of 30 and 40 units and columns of 30 units and one star. The
                // converter parses "30" as an absolute length and "*" as a star length.
                var outerGrid = new Grid()
                {
                    Padding = new Thickness(0),
                    RowDefinitions = {
                        new RowDefinition{Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30")},
                        new RowDefinition{Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40")}
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") }
                    }
                };

                Frame border = new Frame
                {
                    CornerRadius = 4,
                    Margin = new Thickness(5, 0, 5, 5),
                    Padding = new Thickness(0, 0, 0, 0),
                    BackgroundColor = Color.White,
                    BorderColor = Color.Gray,
                    HasShadow = false
                };

                // The grey bar fills cell (0,0), and the sequence number label added to the same
                // cell afterwards draws on top of it.
                var leftBar = new BoxView
                {
                    CornerRadius = (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString("4"),
                    BackgroundColor = (Color)Application.Current.Resources["ObbezoGrey"],
                    Margin = new Thickness(0, 0, 0, 1)
                };

                var noLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelWhiteMediumFieldStyle"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                noLabel.SetBinding(Label.TextProperty, new Binding("SequenceNo"));

                var htuLabel = new Label { Margin = new Thickness(10, 0, 10, 0), Style = (Style)Application.Current.Resources["LabelFieldValueStyle"], HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
                htuLabel.SetBinding(Label.TextProperty, new Binding("Name"));

                var isSelectedCheckbox = new CheckBox { Color = (Color)Application.Current.Resources["ObbezoBlue"], HorizontalOptions = LayoutOptions.StartAndExpand, Margin = new Thickness(2) };
                // CheckBox.IsChecked binds two-way by default, so ticking the box sets IsSelected
                // on the bound item.
                isSelectedCheckbox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected"));

                var skuCodeLabel = new Label { Style = (Style)Application.Current.Resources["LabelGreyFieldStyle"], HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10, 0, 0, 0), LineBreakMode = LineBreakMode.TailTruncation };
                skuCodeLabel.SetBinding(Label.TextProperty, new Binding("ID"));

                // Children.Add(view, left, top) takes the column first and then the row, so (1, 0)
                // means column 1 of row 0.
                outerGrid.Children.Add(leftBar, 0, 0);
                outerGrid.Children.Add(noLabel, 0, 0);
                outerGrid.Children.Add(htuLabel, 1, 0);

                outerGrid.Children.Add(isSelectedCheckbox, 0, 1);
                outerGrid.Children.Add(skuCodeLabel, 1, 1);

                border.Content = outerGrid;

                return border;
            });
        }

        /// <summary>
        /// Created in BuildLayout; CreateTabItem then sets their ItemsSource, item size, layout and
        /// template.
        /// </summary>
        private SfListView machineListView;
        private SfListView labourListView;

        /// <summary>
        /// Machine operations use the operation card of SupplementaryOperations.xaml.
        /// </summary>
        private object LoadMachineItemTemplate()
        {
            // CreateContent builds a new view tree from loadDataTemplate on every call, so no two
            // list items share a card.
            return loadDataTemplate.CreateContent();
        }

        /// <summary>
        /// Labour operations use the same operation card as machine operations.
        /// </summary>
        private object LoadLabourItemTemplate()
        {
            // Uses the same loadDataTemplate as the machine list, so both tabs render identical
            // cards and differ only in the list that feeds them.
            return loadDataTemplate.CreateContent();
        }
    }
}
