using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.ProgressBar;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.TextInputLayout;
using Syncfusion.XForms.Accordion;
using Xamarin.Essentials;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class WorkOrderDetail : ViewPage<WorkOrderDetailVM>, IScanHandler
    {
    }
}
