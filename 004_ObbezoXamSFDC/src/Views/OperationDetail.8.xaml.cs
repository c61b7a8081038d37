using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Effects;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
    }
}
