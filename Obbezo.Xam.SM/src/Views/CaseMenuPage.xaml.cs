/*
 * Shows a case page bound to a CaseMasterVM, starting its data load in the background at
 * construction and sizing a top spacer from the iOS safe-area inset each time the page appears.
 */
using Obbezo.Xam.SM.Models.Tools;
using Obbezo.Xam.SM.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaseMenuPage : ContentPage
    {
        private CaseMasterVM ViewModel;

        public CaseMenuPage(CaseMasterVM viewModel)
        {
            Title = "Case";
            InitializeComponent();
            BindingContext = ViewModel = viewModel;

            // The load runs on a thread-pool task and is not awaited, so the constructor returns
            // before data arrives.
            Task.Run(async () => await ViewModel.LoadData(true));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            var safeInsets = this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();
            // A top inset of 44 gives the spacer a height of 39.
            safeInsets.Top -= 5;
            BoxViewTopSpacing.HeightRequest = safeInsets.Top;
        }
    }
}
