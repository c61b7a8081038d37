namespace Obbezo.Xam.SFDC.Views
{
	using Obbezo.Xam.SFDC.Portable.ROIEvaluations;
    using Obbezo.Xam.SFDC.ViewModels;
    using System.Runtime.CompilerServices;
    using Obbezo.Xam.SFDC.Classses;
    using Obbezo.Xam.SFDC.Common;
    using Obbezo.Xam.SFDC.Components;
    using Obbezo.Xam.SFDC.Controls;
    using Obbezo.Xam.SFDC.Converters;
    using Obbezo.Xam.SFDC.Helpers;
    using Obbezo.Xam.SFDC.Models;
    using SFDCModels = Obbezo.Xam.SFDC.Models;
    using Obbezo.Xam.SFDC.Resx;
    using Obbezo.Xam.SFDC.Services;
    using Obbezo.Xam.SFDC.Translations;
    using Obbezo.Xam.SFDC.ViewModels.ModalViewModels;
    using Obbezo.Xam.SFDC.Views.Components.ModalPopups;
    using Obbezo.Xam.SFDC.Views.SFDC_Artifact;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Extended;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
    using Xamarin.Forms.Xaml;
    using Obbezo.Xam.SFDC.Config;
    using ZXing.Net.Mobile.Forms;
    using Syncfusion.DataSource;
    using Syncfusion.DataSource.Extensions;
    using Syncfusion.ListView.XForms;
    using Microsoft.AppCenter.Analytics;
    using Obbezo.Xam.SFDC.ViewModels.POP;
    using Syncfusion.SfPopupLayout.XForms;
    using Obbezo.Xam.SFDC.Views.Components.LeftMenus;
    using Obbezo.Xam.SFDC.Views.Installed;
    using Obbezo.Xam.SFDC.ViewModels.ToolCab;
    using Obbezo.Xam.SFDC.ViewModels.ModalViewModels.WorkOrder;
    using Obbezo.Xam.SFDC.ViewModels.Installed;
    using Xamarin.Forms.Internals;
    using Obbezo.Xam.SFDC.ViewModels.ModalViewModels.ArtifactInstall;
    using Obbezo.Xam.SFDC.Views.Components.ModalPopups.ArtifactInstall;
    using static Obbezo.Xam.SFDC.Views.Components.Questions.BaseQuestionStackLayout;
    using Obbezo.Xam.SFDC.Views.Components.ModalPopups.ToolCab;
    using Obbezo.Xam.SFDC.Views.Components.ModalPopups.WorkOrder;
    using Obbezo.Xam.SFDC.Views.Components.CustomToolBar;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkOrderDetail : ViewPage<WorkOrderDetailVM>, IScanHandler
    {
    }
}
