/*
 * Code-behind for a XAML resource dictionary of shared styles; the constructor loads its
 * XAML-defined resources.
 */
using SuaveControls.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Resources
{
    /// <summary>
    /// Interaction logic for GlobalStyles.xaml
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlobalStyles : ResourceDictionary
    {
        public GlobalStyles()
        {
            InitializeComponent();
        }
    }
}
