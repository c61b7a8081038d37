using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Services.Navigation;
using Obbezo.Xam.SFDC.Services.Dialog;
using Obbezo.Xam.SFDC.ViewModels;
using Obbezo.Xam.SFDC.Models;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using Obbezo.Xam.SFDC.Core.Helpers;
using Syncfusion.ListView.XForms;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
        /// <summary>
        /// Builds the heading, a one-unit separator and the scrollable stop reason list.
        /// </summary>
        private View LoadStopReasonTemplate()
        {
            object FindResource(string key)
            {
                // Page-level resources take precedence. Only when the key is missing here is the
                // application dictionary used, and that indexer throws if the key is absent there
                // too.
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

            // The scroll view wraps the padded container, not the list itself.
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
            // These paths carry no explicit source, so they resolve against the inherited binding
            // context, meaning the page's view model once the layout is attached.
            stopReasonList.SetBinding(SfListView.ItemsSourceProperty, "StopReasons");
            stopReasonList.SetBinding(SfListView.SelectedItemProperty, "SelectedStopReason");
            // The factory delegate is called for each row to build its item view.
            stopReasonList.ItemTemplate = new DataTemplate(LoadStopReasonItemTemplate);

            // The list is built in code rather than XAML, so it gets no name from the page. A
            // fresh name scope on the returned layout registers it as "StopReasonList", so lookups
            // by that name from this layout can find it.
            var nameScope = new NameScope();
            NameScope.SetNameScope(layout, nameScope);
            ((INameScope)nameScope).RegisterName("StopReasonList", stopReasonList);

            listContainer.Children.Add(stopReasonList);
            scrollView.Content = listContainer;
            layout.Children.Add(scrollView);

            return layout;
        }
    }
}
