/*
 * Code-behind for a XAML-compiled view cell; the constructor loads its XAML layout through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.DataTemplates.Workflow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkflowGridItemLabelTemplate : ViewCell
    {
        public WorkflowGridItemLabelTemplate()
        {
            InitializeComponent();
        }
    }
}
