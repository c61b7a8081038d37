/*
 * Forwards page events to the view model: tapping a job frame selects its job, a combo box choice
 * filters jobs, and either status check change calls StatusChange.
 */
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobCostingList : ViewPage<ViewModels.JobCostingListVM>
    {
        public JobCostingList()
        {
            InitializeComponent();
        }

        private void FrameSelected(object sender, EventArgs e)
        {
            // The tapped frame's binding context is taken as the selected job.
            var jcJob = (JobCostingJob)((Frame)sender).BindingContext;
            ViewModel.JobSelected(jcJob);
        }

        private void Job_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            object job = null;
            // A value whose text is empty is sent to FilterJobs as null.
            if (e.Value.ToString() != "")
            {
                job = e.Value;
            }
            ViewModel.FilterJobs(job);
        }

        private void LiveCheck_Changed(object sender, StateChangedEventArgs e)
        {
            // The event arguments are not used; both checks make the same call.
            ViewModel.StatusChange();
        }

        private void CompleteCheck_Changed(object sender, StateChangedEventArgs e)
        {
            ViewModel.StatusChange();
        }
    }

}
