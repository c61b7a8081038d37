using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Core.Models;
using Obbezo.Xam.SFDC.Core.ViewModels.Popup;
using Obbezo.Xam.SFDC.Helpers;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {


        public OperationDetail()
        {
            InitializeComponent();
        }

        void NCTypeList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            NCTypePopup.Show();
        }
        void NCTypeList_ItemTapped1(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {

        }
        void NCTypePopup_Opened(object sender, Syncfusion.XForms.PopupLayout.PopupLayoutEventArgs e)
        {
            // Clears the list's selection every time the popup opens, so an earlier pick never
            // shows as still selected.
            NCTypeList.SelectedIndex = -1;
        }

        /// <summary>
        /// The factory runs on each use of the template, so every message view gets its own label
        /// and layout.
        /// </summary>
        DataTemplate CreateStopOperationMessageTemplate()
        {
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
            return new DataTemplate(() =>
            {
                var list = new SfListView
                {
                    StyleId = "NCTypeList",
                    AutoFitMode = AutoFitMode.DynamicHeight,
                    ItemTemplate = itemTemplate
                };
                // The paths are relative, so they resolve against the binding context the created
                // list inherits, not the page itself.
                list.SetBinding(SfListView.ItemsSourceProperty, new Binding("NCTypeList.ListValues"));
                // The selected item is bound to SelectedNCType, so clearing the selection when the
                // popup opens acts on this same binding.
                list.SetBinding(SfListView.SelectedItemProperty, new Binding("SelectedNCType"));
                // Each view built from this template subscribes the page's handler, so tapping any
                // item in it opens the popup.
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
        /// Looks in page resources first, then application resources. Returns null when the key is
        /// missing in both or the value found is not a Style.
        /// </summary>
        Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var localStyle))
                return localStyle as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appStyle))
                return appStyle as Style;
            return null;
        }

    }

}
