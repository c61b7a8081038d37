using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.ViewModels.Operations;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplementaryOperations : ViewPage<SupplementaryOperationsVM>
    {
    }
}
