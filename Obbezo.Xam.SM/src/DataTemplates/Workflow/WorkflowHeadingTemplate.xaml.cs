using Xamarin.Forms;

namespace Obbezo.Xam.SM.DataTemplates.Workflow
{
    /// <summary>
    /// Heading view cell used within the workflow template selector, which decides which template to use based on the node data.
    /// </summary>
    public partial class WorkflowHeadingTemplate : ViewCell
    {
        /// <summary>
        /// Constructs a <see cref="WorkflowHeadingTemplate"/>
        /// </summary>
        public WorkflowHeadingTemplate()
        {
            // Loads the XAML label bound to WorkflowItem.GroupText, which shows only while the
            // item's IsActive is true.
            InitializeComponent();
        }
    }
}
