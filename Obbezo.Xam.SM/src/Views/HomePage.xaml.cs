/*
 * Code-behind for the home page, a ViewPage typed to HomeViewModel, with its XAML compiled at
 * build time.
 */
namespace Obbezo.Xam.SM.Views
{
	using Obbezo.Xam.SM.ViewModels;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePage : Obbezo.Xam.SM.Controls.ViewPage<HomeViewModel>
	{
		public HomePage()
		{
			// Loads the controls declared in the page's XAML, so they exist only after this call.
			this.InitializeComponent();

        }
	}
}
