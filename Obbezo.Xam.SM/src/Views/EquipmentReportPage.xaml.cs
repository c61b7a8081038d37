/*
 * Shows an equipment report, using a workflow view model and template when the report's WorkflowID
 * is above zero and a question view model otherwise. It then binds the page to the chosen view
 * model and loads its data on a background thread.
 */
using System.Threading.Tasks;
using Autofac;
using MvvmHelpers;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentReportPage : SMContentPage
    {
        BaseViewModel ViewModel;

        public EquipmentReportPage(EquipmentQuestionResponse report,bool viewOnly)
        {
            InitializeComponent();

            // A WorkflowID of zero or below takes the question path.
            if (report.WorkflowID > 0)
            {
                var viewModel = AppContainer.Container.Resolve<EquipmentWorkflowCompletionVM.Factory>()(report, viewOnly);
                
                //Enable Correct DataTemplateSelectorHandler
                Resources["dynamicTemplate"] = Resources["workflowDataTemplateSelector"];

                ViewModel = viewModel;

                //Load Viewmodel Async
                Task.Run(()=>{
                    // The task is not awaited, so the constructor returns and the page shows
                    // before loading finishes.
                    viewModel.LoadData(true);
                });
            }
            else
            {
                var viewModel = AppContainer.Container.Resolve<EquipmentReportVM.Factory>()(report, viewOnly);
                ViewModel = viewModel;
                Resources["dynamicTemplate"] = Resources["questionTemplate"];
                Task.Run(() =>
                {
                    viewModel.LoadData(true);
                });
            }
            // Both branches set ViewModel, so the binding always has a view model.
            BindingContext = ViewModel;
        }
    }
}
