/*
 * Picks the cell for each item inside a workflow grid: an item with an answer object gets the
 * shared question cell, and any other gets a grid-specific label cell. Both templates are created
 * once and reused.
 */
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.DataTemplates.Workflow;
using Obbezo.Xam.SM.Models.Coordinators;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.DataTemplates
{
    public class WorkflowGridItemDataTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate questionTemplate;
        readonly DataTemplate labelTemplate;

        public WorkflowGridItemDataTemplateSelector()
        {
            // Retain instances!
            questionTemplate = new DataTemplate(typeof(QuestionTemplate));
            labelTemplate = new DataTemplate(typeof(WorkflowGridItemLabelTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item must be a WorkflowTreeGridItem; otherwise the cast yields null and the next
            // line throws.
            var workflowItem = item as WorkflowCoordinator.WorkflowTreeGridItem;
            if (workflowItem.AnswerObj != null)
                return questionTemplate;
            return labelTemplate;
        }
    }
}
