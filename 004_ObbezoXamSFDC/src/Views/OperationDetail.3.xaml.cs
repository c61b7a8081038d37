using FormsToolkit;
using Plugin.Media;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Services;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Obbezo.Xam.SFDC.Controls;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
    }
}
