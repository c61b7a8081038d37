/*
 * Builds the page's view model from a container factory using the constructor arguments, binds the
 * page to it, and starts its data load in the background.
 */
using System.Threading.Tasks;
using Autofac;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Tools;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SerialSelectionPage : SMContentPage
    {
        SerialSelectionVM ViewModel;
        public SerialSelectionPage(StockQuantitySelection quantitySelection, bool foundStock, StockQuantityHandler returnFunction, CaseAppointment apt = null)
        {
            InitializeComponent();
            // The factory receives the constructor arguments unchanged, so apt stays null when
            // omitted; one instance is both binding context and ViewModel.
            BindingContext = ViewModel = AppContainer.Container.Resolve<SerialSelectionVM.Factory>()(quantitySelection, foundStock, returnFunction, apt);
            // The load runs on a thread-pool thread and is not awaited, so the constructor returns
            // before loading finishes.
            Task.Run(async () => { await ViewModel.LoadData(true); });
        }
    }
}
