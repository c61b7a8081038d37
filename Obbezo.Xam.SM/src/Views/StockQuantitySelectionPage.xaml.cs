/*
 * Builds a page for choosing stock quantities: the constructor loads the XAML, then gets the view
 * model from a factory resolved through Autofac and binds it as the page's data context.
 */
using Autofac;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms.Xaml;

using Xamarin.Forms;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Stock;
using static Obbezo.Xam.SM.ViewModels.StockQuantitySelectionVM;

namespace Obbezo.Xam.SM.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StockQuantitySelectionPage : Controls.SMContentPage
    {

        private StockQuantitySelectionVM vm;
        private StockQuantitySelectionVM ViewModel
        {
            get => vm;
            set
            {
                // Setting the same view model again returns early, so no property-change
                // notification is raised.
                if (Equals(vm, value))
                {
                    return;
                }
                vm = value;
                OnPropertyChanged();
            }
        }

        public StockQuantitySelectionPage(StockQuantitySelection quantitySelection, bool requireSerials, SelectionTypes type, CaseAppointment apt = null, StockQuantityHandler returnFunction = null)
		{
			InitializeComponent();

            // The factory takes the callback before the appointment, which is the reverse of the
            // constructor's parameter order.
            BindingContext = ViewModel = Models.AppContainer.Container.Resolve<StockQuantitySelectionVM.Factory>().Invoke(quantitySelection, requireSerials, type, returnFunction, apt);
		}

	}
}
