/*
 * Picks the cell template for each workflow tree item in a list, based on the item's type and, for
 * content, its nesting level. Five templates are built once in the constructor, and every
 * selection returns one of those same instances.
 */
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.DataTemplates.Workflow;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Objects.Workflow;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.DataTemplates
{
    public class WorkflowDataTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate headingTemplate;
        readonly DataTemplate questionTemplate;
        readonly DataTemplate labelTemplate;
        readonly DataTemplate gridTemplate;
        readonly DataTemplate subGroupTemplate;

        public WorkflowDataTemplateSelector()
        {
            // Retain instances!
            headingTemplate = new DataTemplate(typeof(WorkflowHeadingTemplate));
            questionTemplate = new DataTemplate(typeof(QuestionTemplate));
            labelTemplate = new DataTemplate(typeof(WorkflowLabelTemplate));
            gridTemplate = new DataTemplate(typeof(WorkflowGridTemplate));
            subGroupTemplate = new DataTemplate(typeof(WorkflowSubGroupTemplate));
        }

        /// <summary>
        /// Returns one of the five cached templates, so no template is created per item.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item must be a WorkflowTreeItem; any other type becomes null here and the switch
            // below throws.
            var workflowItem = item as WorkflowCoordinator.WorkflowTreeItem;
            switch (workflowItem.WorkflowItem.ItemType)
            {
                case WorkflowItem.ItemTypes.Content:
                    // Content at level 0 is shown as a heading, while deeper content, for example
                    // level 2, is shown as a label.
                    if (workflowItem.WorkflowItem.Level == 0)
                        return headingTemplate;
                    return labelTemplate;
                case WorkflowItem.ItemTypes.Question:
                    return questionTemplate;
                case WorkflowItem.ItemTypes.Grid:
                    return gridTemplate;
                // Any item type not matched above, including unlisted values, gets the sub-group
                // template.
                default:
                    return subGroupTemplate;
            }
        }
    }
}
