/*
 * Code-behind for a XAML menu page that takes its view model from whoever constructs it.
 */
using Obbezo.Xam.SFDC.ViewModels.Architecture;
using Obbezo.Xam.SFDC.Views.Architecture;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.Menus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuPage : BaseMenuPage
    {
        /// <summary>
        /// The base constructor receives the view model before InitializeComponent loads the XAML.
        /// </summary>
        public MainMenuPage(BaseMenuViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
