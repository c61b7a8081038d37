/*
 * View model with no state or commands beyond the MvvmHelpers base view model.
 */
using Obbezo.Xam.SFDC.ViewModels.Architecture;
using Obbezo.Xam.SFDC.Views;
using Xamarin.Forms;
using MvvmHelpers;

namespace Obbezo.Xam.SFDC.ViewModels.Infrastructure
{
    public class MainMenuVM : BaseViewModel
    {
        public MainMenuVM()
        {
        }
    }
}
