/*
 * Code-behind for a XAML menu page that creates its own HomeMenuViewModel instead of receiving
 * one.
 */
using Obbezo.Xam.SFDC.ViewModels.Dashboard;
using Obbezo.Xam.SFDC.Views.Architecture;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.Menus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPageHome : BaseMenuPage
    {
        /// <summary>
        /// A new view model is created for every instance of this page.
        /// </summary>
        public MenuPageHome() : base(new HomeMenuViewModel())
        {
            InitializeComponent();
        }
    }
}
