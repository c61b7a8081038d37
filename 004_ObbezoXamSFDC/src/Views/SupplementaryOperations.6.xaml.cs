using FormsToolkit;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Core;
using Obbezo.Xam.SFDC.Services.Api;
using Obbezo.Xam.SFDC.Services.Sync;
using Obbezo.Xam.SFDC.ViewModels;
using Obbezo.Xam.SFDC.ViewModels.Operations;
using Syncfusion.ListView.XForms;
using Obbezo.Xam.SFDC.Models.Dtos.Locations;
using Obbezo.Xam.SFDC.Models.Entities;
using Obbezo.Xam.SFDC.Models.Management.Items;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplementaryOperations : ViewPage<SupplementaryOperationsVM>
    {
    }
}
