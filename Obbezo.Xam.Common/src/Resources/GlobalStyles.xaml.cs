/*
 * Resource dictionary filled from its compiled XAML when an instance is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.Common.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlobalStyles : ResourceDictionary
    {
        public GlobalStyles()
        {
            // Adds the entries declared in the paired XAML to this dictionary.
            InitializeComponent();
        }
    }
}
