/*
 * Code-behind for a content view whose XAML markup is compiled at build time.
 */
using Obbezo.Xam.SM.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActivityDisplay : ContentView
	{
		public ActivityDisplay()
		{
			// Builds the elements declared in the markup.
			InitializeComponent();
		}
	}
}
