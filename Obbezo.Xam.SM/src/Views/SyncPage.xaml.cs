/*
 * Code-behind for a sync page that, on each appearance, tells its view model whether it is the
 * topmost modal page and then loads data, sending any failure to the app context's error handler.
 */
using System;

using Xamarin.Forms;

using FormsToolkit;

using Obbezo.Xam.SM.ViewModels.Sync;
using Obbezo.Xam.SM.Models.Context;
using System.Runtime.CompilerServices;

namespace Obbezo.Xam.SM.Views
{
    public partial class SyncPage
    {
        public SyncPage()
        {
            InitializeComponent();
        }

		protected override async void OnAppearing()
		{
			try
			{
                bool isModal = false;

                // Only the top of the modal stack counts, so a page under another modal is treated
                // as non-modal.
                if (Navigation.ModalStack.Count > 0 && Navigation.ModalStack[Navigation.ModalStack.Count - 1] == this)
                    isModal = true;

                ViewModel.IsModal = isModal;

                // If loading throws, base.OnAppearing is skipped.
                await ViewModel.LoadData(true);

				base.OnAppearing();
			}
			catch (Exception ex)
			{
                SMAppContext.Instance.HandleError(ex);
			}
		}
    }
}
