using System;
using Autofac;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueAddComponent : ViewPage<IssueAddComponentVM>, IScanHandler
    {
        /// <summary>
        /// async void with no await: runs synchronously, so the catch below is what keeps an
        /// exception from escaping an event handler and ending the app.
        /// </summary>
        private async void SerialQuantityChanged()
        {
            try
            {
                var qtyValue = ViewModel.SerialQtyValue;
                // Zero or negative quantities are ignored, not reported.
                if (qtyValue > 0)
                    ViewModel.AddTraceableQuantity(qtyValue);
            }
            catch (Exception ex)
            {
                // The error handler is resolved at the moment of failure from the app container,
                // so a failure here is not caught.
                Models.AppContainer.Container
                    .Resolve<Models.Interfaces.IErrorHandler>()
                    .HandleError(ex, "", false);
            }
        }

        private DataTemplate CreateCodeNameTemplate()
        {
            return new DataTemplate(() =>
            {
                var codeLabel = new Label
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = FindStyle("LabelFieldStyle"),
                    HeightRequest = 20
                };
                codeLabel.SetBinding(Label.TextProperty, "Code");

                var nameLabel = new Label
                {
                    Margin = new Thickness(15, -5, 0, 10),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = FindStyle("LabelGreyFieldStyle"),
                    HeightRequest = 20
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var layout = new StackLayout();
                layout.Children.Add(codeLabel);
                layout.Children.Add(nameLabel);
                return layout;
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources override application resources; a missing key in both throws from the
            // indexer.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
