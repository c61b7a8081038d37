using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models.API.Request.WorksOrder;
using Obbezo.Xam.SFDC.Models.API.Request.WorksOrder.WorkOrderE2E;
using Obbezo.Xam.SFDC.Models.API.Response;
using Obbezo.Xam.SFDC.Models.API.Response.WorksOrder;
using Obbezo.Xam.SFDC.Models.API.Response.WorksOrder.WorkOrderE2E;
using Obbezo.Xam.SFDC.Repositories;
using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using Obbezo.Xam.SFDC.Views.Helpers;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueAddComponent : ViewPage<IssueAddComponentVM>, IScanHandler
    {
    }
}
