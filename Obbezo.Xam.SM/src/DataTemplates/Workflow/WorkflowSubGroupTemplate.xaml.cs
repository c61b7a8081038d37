using Xamarin.Forms;

namespace Obbezo.Xam.SM.DataTemplates.Workflow
{
    /// <summary>
    /// Sub-group separator view cell used within the workflow template selector, which decides which template to use based on the node data
    /// </summary>
    public partial class WorkflowSubGroupTemplate : ViewCell
    {
        /// <summary>
        /// Constructs a <see cref="WorkflowSubGroupTemplate"/>
        /// </summary>
        public WorkflowSubGroupTemplate()
        {
            // Loads a BoxView that requests zero height and binds no data, so this separator shows
            // no content.
            InitializeComponent();
        }
    }
}
