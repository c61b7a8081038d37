using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class WorkOrderDetail : ViewPage<Obbezo.Xam.SFDC.ViewModels.WorkOrderDetailVM>, IScanHandler
    {
    }
}
