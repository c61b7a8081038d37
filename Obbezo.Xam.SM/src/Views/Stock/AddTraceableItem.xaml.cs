/*
 * Popup page whose view model is built by an Autofac factory from the warehouse item level, the
 * completion source and an optional appointment; a background tap that the base class reports true
 * for cancels the selection.
 */
using Autofac;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels;
using Obbezo.Xam.SM.ViewModels.Stock;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Views.Stock
{
	public partial class AddTraceableItem : PopupPage
	{
        AddTraceableItemVM ViewModel;
        public AddTraceableItem(WarehouseItemLevel whItemLevel, TaskCompletionSource<TraceableItem> tcs, CaseAppointment apt = null)
		{
			InitializeComponent();
            // The same instance is bound and kept in the field, so the cancel in
            // OnBackgroundClicked acts on the bound view model.
            BindingContext = ViewModel = AppContainer.Container.Resolve<AddTraceableItemVM.Factory>()(whItemLevel, tcs, apt);
		}
        protected override bool OnBackgroundClicked()
        {
            var r = base.OnBackgroundClicked();
            // Cancels only when the base call returns true.
            if (r) ViewModel.CancelSelection();
            return r;
        }
    }
}
