using System.Diagnostics;
using System.Runtime.CompilerServices;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Core.Converters;
using Autofac;
using FormsToolkit;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfNumericUpDown.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using ZXing.Common;
using Newtonsoft.Json;
using Acr.UserDialogs;
using ZXing.Mobile;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;

namespace Obbezo.Xam.SFDC.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobCostingDetail : ViewPage<ViewModels.JobCostingDetailVM>
    {
        public JobCostingDetail()
        {
            InitializeComponent();
        }

        private DataTemplate CreateActivityStoppedTemplate()
        {
            // The factory runs each time the template is instantiated, so every popup showing it
            // gets its own layout and label rather than a shared view.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(10, 0, 10, 0)
                };

                var message = new Label
                {
                    Text = "Project Activity Stopped/Paused Successfully.",
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Style = FindStyle("LabelGreenTitleStyle"),
                    Margin = new Thickness(5, 0, 5, 0)
                };

                // The label is the panel's only child.
                layout.Children.Add(message);
                return layout;
            });
        }

        /// <summary>
        /// Looks up a style by key in the page's own resources first, then in the application's, so
        /// a page-level style overrides a shared one with the same key. Returns null when neither
        /// has the key or the entry is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var local))
                return local as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var shared))
                return shared as Style;

            return null;
        }
    }
}
