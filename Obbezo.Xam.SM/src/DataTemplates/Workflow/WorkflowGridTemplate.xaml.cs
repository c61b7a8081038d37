/*
 * Renders a workflow tree item as a grid of question views, rebuilt each time the binding context
 * changes to a different item. The handler removes the previous grid from the stack, then stops if
 * there is no item. Otherwise it sizes the rows from the highest Row value, builds each grid
 * item's view from its selected template, and places it at that item's column and row.
 */
using Obbezo.Xam.SM.Models.Coordinators;
using System;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace Obbezo.Xam.SM.DataTemplates.Workflow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkflowGridTemplate
    {
        WorkflowCoordinator.WorkflowTreeItem TreeItem
        {
            get => _TreeItem;
            set
            {
                if (Equals(_TreeItem, value)) return;
                _TreeItem = value;
                OnPropertyChanged();
            }
        }
        WorkflowCoordinator.WorkflowTreeItem _TreeItem;

        Xamarin.Forms.Grid QuestionGrid
        {
            get => _QuestionGrid;
            set
            {
                if (_QuestionGrid == value) { return; }
                _QuestionGrid = value; OnPropertyChanged();
            }
        }
        Xamarin.Forms.Grid _QuestionGrid;

        public WorkflowGridTemplate()
        {
            InitializeComponent();
            BindingContextChanged += WorkflowGridTemplate_BindingContextChanged;
        }

        void WorkflowGridTemplate_BindingContextChanged(object sender, EventArgs e)
        {
            // A context that is not a tree item becomes null, so the old grid is still cleared.
            var item = BindingContext as WorkflowCoordinator.WorkflowTreeItem;
            if (item != TreeItem)
            {
                TreeItem = item;

                // Removal happens before the null check, so an empty context leaves no stale
                // questions.
                if (QuestionGrid != null && stack.Children.Contains(QuestionGrid))
                {
                    stack.Children.Remove(QuestionGrid);
                }
                if (TreeItem == null) return;
                this.QuestionGrid = new Xamarin.Forms.Grid();

                var DTS = new WorkflowGridItemDataTemplateSelector();
                // Max row 2 gives 3, so the loop adds four auto-height rows; with no items it
                // gives -1 and adds none.
                int MaxRow = TreeItem.GridItems?.Any() == true ? TreeItem.GridItems.Max(c => c.Row) + 1 : -1;

                for (int i = MaxRow; i >= 0; i--)
                {
                    QuestionGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(0, Xamarin.Forms.GridUnitType.Auto) });
                }
                foreach (var col in TreeItem.GridItems ?? Enumerable.Empty<WorkflowCoordinator.WorkflowTreeGridItem>())
                {
                    // The cast requires every selected template to produce a ViewCell.
                    var ViewCell = (Xamarin.Forms.ViewCell)DTS.SelectTemplate(col, null).CreateContent();
                    ViewCell.View.BindingContext = col;
                    QuestionGrid.Children.Add(ViewCell.View, col.Column, col.Row);
                }

                stack.Children.Add(QuestionGrid);
            }
        }
    }
}
