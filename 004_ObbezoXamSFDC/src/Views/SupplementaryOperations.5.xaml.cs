using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.Operations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplementaryOperations : ViewPage<SupplementaryOperationsVM>
    {
        public SupplementaryOperations()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Scanning is turned on each time the page appears and off again in OnDisappearing, so
            // barcode reads reach only the page on screen.
            EnableBarcodeRead();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            DisableBarcodeRead();
            base.OnDisappearing();
        }

        /// <summary>
        /// Mirrors the switch state into the view model so the branch picking section shows only
        /// while the switch is on. Does nothing when no view model is bound yet.
        /// </summary>
        private void SwPatricio_Toggled(object sender, ToggledEventArgs e)
        {
            if (ViewModel == null)
                return;

            if (e.Value == true)
                ViewModel.IsVisibleBranchPicking = true;
            else
                ViewModel.IsVisibleBranchPicking = false;
        }
    }
}
