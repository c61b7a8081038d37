using Autofac;
using FormsToolkit;
using ZXing.Net.Mobile.Forms;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Core.Services;
using Obbezo.Xam.SFDC.Enumerations;
using Obbezo.Xam.SFDC.Models.SFDC;
using Obbezo.Xam.SFDC.Repositories;
using Obbezo.Xam.SFDC.Services.Navigation;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.ApiServices;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkOrderDetail : ViewPage<WorkOrderDetailVM>, IScanHandler
    {
        private string fullWarehoueName;
        private string fullBinName;
        /// <summary>
        /// A bool field starts as false, so this reads false until something sets it.
        /// </summary>
        private bool firstLoad;
        private ScanViewModel scanVM;
        /// <summary>
        /// Public and settable, so the page's creator can set it; nothing shown here reads it.
        /// </summary>
        public string LineId { get; set; }
    }
}
