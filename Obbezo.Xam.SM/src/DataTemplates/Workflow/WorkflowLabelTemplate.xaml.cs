using Xamarin.Forms;

namespace Obbezo.Xam.SM.DataTemplates.Workflow
{
    /// <summary>
    /// View cell used within the workflow template selector, which decides which template to use based on the node data
    /// </summary>
    public partial class WorkflowLabelTemplate : ViewCell
    {
        /// <summary>
        /// Constructs a <see cref="WorkflowLabelTemplate"/>
        /// </summary>
        public WorkflowLabelTemplate()
        {
            // Loads the XAML label bound to WorkflowItem.GroupText; unlike the heading cell, it
            // has no IsActive visibility binding.
            InitializeComponent();
        }
    }
}
