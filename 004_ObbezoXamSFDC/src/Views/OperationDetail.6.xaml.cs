using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.XForms.Buttons;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationDetail : Controls.ViewPage<OperationDetailVM>
    {
        #region --Private Methods--

        /// <summary>
        /// Create and bind the reasons to the UI
        /// </summary>
        private DataTemplate CreateReasonDataTemplate()
        {
            // The factory runs once per realized cell, so every row gets its own button and its
            // own Clicked subscription; styling set here cannot be shared between rows.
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
                // Both bindings resolve against the cell's BindingContext, the reason item, so
                // items must expose Name and ReasonID.
                reasonButton.SetBinding(SfButton.TextProperty, "Name");
                reasonButton.SetBinding(SfButton.CommandParameterProperty, "ReasonID");
                // A dynamic resource follows later changes to FontLarge18, unlike the static
                // lookups above, which are read once and throw if a key is absent.
                reasonButton.SetDynamicResource(SfButton.FontSizeProperty, "FontLarge18");
                reasonButton.Clicked += ReasonClicked;
                // ListView-style templates expect a Cell, so the button is wrapped in a ViewCell.
                return new ViewCell
                {
                    View = reasonButton,
                };
            });
        }

        #endregion
    }
}
