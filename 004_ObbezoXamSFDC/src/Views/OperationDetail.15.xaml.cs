namespace Obbezo.Xam.SFDC.Views
{
    using ZXing.Mobile;
    using ZXing.Net.Mobile.Forms;
    using Xamarin.Forms;                                
    using Xamarin.Forms.Xaml;                                
    using Syncfusion.XForms.Buttons;
    using Syncfusion.ListView.XForms;
    using Obbezo.Xam.SFDC.Core.Models.Operations;
    using Obbezo.Xam.SFDC.Core.Models;
    using Obbezo.Xam.SFDC.Controls;
    using static Obbezo.Xam.SFDC.ViewModels.OperationDetailVM;
    using Obbezo.Xam.SFDC.Core.Sync;
    using Obbezo.Xam.SFDC.Core;
    using Obbezo.Xam.SFDC.Interfaces;
    using Obbezo.Xam.SFDC.Core.Models.Enums;
    using Obbezo.Xam.SFDC.ViewModels;
    using Obbezo.Xam.SFDC.Core.ORMLite;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
        SfButton buttonNFC;
		Element _originalParent;

		ToolbarSearchView _barcodeView;

		DataPoster.DataPoster PosterInstance => DataPoster.DataPoster.Instance;

        public OperationDetail()
        {
            InitializeComponent();

			// Keeps the content as loaded from XAML, before anything replaces it.
			_originalParent = parentView.Content;
			_barcodeView = UpdateBarcodeView;
        }

        /// <summary>
        /// Each read of this property builds a new template, and the factory runs once per cell, so
        /// every row gets its own button.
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
            // Uses a dynamic resource, so the size follows later changes to "FontLarge18", unlike
            // the colours and font family, which are read once when the button is made.
            button.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");

            return new ViewCell { View = button };
        });

        /// <summary>
        /// Looks in the page's own resources first, then falls back to the application dictionary.
        /// The fallback indexer throws KeyNotFoundException if the key is in neither, so each key
        /// used in the template must exist in one of them.
        /// </summary>
        object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
