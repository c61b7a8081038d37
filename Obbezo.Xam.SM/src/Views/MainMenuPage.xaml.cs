using System.Threading.Tasks;
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    /// <summary>
    /// The app's slide-out menu: the user's main sections, the current activity, the last sync
    /// time and the version. Choosing a section asks the root page to show it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuPage : ContentPage
    {
        private MainMenuViewModel ViewModel;

        public MainMenuPage(AppMasterPage root)
        {
            // A master page must have a title before it is set on its MasterDetailPage; the
            // binding below then shows the user's name.
            Title = "Menu";
            InitializeComponent();
            BindingContext = ViewModel = AppContainer.Container.Resolve<MainMenuViewModel.Factory>()(root);

            // Not awaited, so the menu shows before its items have loaded.
            Task.Run(async () => await ViewModel.LoadData(true));
        }
    }
}
