using System;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Resx;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;


namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobCostingDetail : Obbezo.Xam.SFDC.Controls.ViewPage<JobCostingDetailVM>
    {
        /// <summary>
        /// Opens the screen for a job with nothing selected, loading only its phases.
        /// </summary>
        public JobCostingDetail(JobCostingJob job)
        {
            InitializeComponent();
            ViewModel.Job = job;
            ViewModel.CollectPhases();
        }

        /// <summary>
        /// Reopens the screen at a previously chosen point, restoring every selected level before
        /// any reloading starts.
        /// </summary>
        public JobCostingDetail(JobCostingDetails jobDetails)
        {
            InitializeComponent();
            this.ViewModel.Job = jobDetails.Job;
            ViewModel.SelectedPhase = jobDetails.JobPhase;
            ViewModel.SelectedStage = jobDetails.JobStage;
            ViewModel.SelectedActivity = jobDetails.JobActivity;
            ViewModel.SelectedOperationHeader = jobDetails.JobOperationHeader;
            ViewModel.SelectedSubOperation = jobDetails.JobOperation;

            if (jobDetails.JobOperation != null)
            {
                // A positive SiOperationID selects the saved operation directly; otherwise the
                // chain is rebuilt from the phase down to the activity.
                if (jobDetails.JobOperation.SiOperationID > 0)
                {
                    ViewModel.SubOperationSelected(jobDetails.JobOperation);
                }
                else
                {
                    // The selections run in order on a background task so each level is loaded
                    // before the next is chosen; the constructor returns without waiting for them.
                    Task.Run(async () =>
                    {
                        await ViewModel.PhaseSelected(jobDetails.JobPhase);
                        await ViewModel.StageSelected(jobDetails.JobStage);
                        await ViewModel.ActivitySelected(jobDetails.JobActivity, jobDetails.JobOperation.IsActive);
                    });

                }
            }
            else
            {
                // With no saved operation, the activity is reselected as inactive, since the null
                // check falls back to false.
                Task.Run(async () =>
                {
                    await ViewModel.PhaseSelected(jobDetails.JobPhase);
                    await ViewModel.StageSelected(jobDetails.JobStage);
                    await ViewModel.ActivitySelected(jobDetails.JobActivity, jobDetails.JobOperation?.IsActive ?? false);
                });

            }


        }

        public async void PhaseSelected(object sender, EventArgs e)
        {
            // Each selectable item is a Frame whose binding context is the item itself; any other
            // sender throws on the cast.
            var phase = (JobCostingPhase)((Frame)sender).BindingContext;
           await ViewModel.PhaseSelected(phase);
        }

        void ResetClicked(object sender, EventArgs e)
        {
            ViewModel.Reset();
        }

        async void StageSelected(object sender, EventArgs e)
        {
            var stage = (JobCostingStage)((Frame)sender).BindingContext;
            await ViewModel.StageSelected(stage);
        }

        async void ActivitySelected(object sender, EventArgs e)
        {
            var activity = (JobCostingActivity)((Frame)sender).BindingContext;
            await ViewModel.ActivitySelected(activity);
        }

        async void OperationHeaderSelected(object sender, EventArgs e)
        {
            var opHeader = (JobCostingOperationHeader)((Frame)sender).BindingContext;
            ViewModel.OperationHeaderSelected(opHeader);
        }

       async void SubOperationSelected(object sender, EventArgs e)
        {
            var subOp = (JobCostingOperation)((Frame)sender).BindingContext;
            ViewModel.SubOperationSelected(subOp);
        }

        void Start_Clicked(object sender, EventArgs e)
        {
            ViewModel.StartOperation();
        }

        void End_Clicked(object sender, EventArgs e)
        {
            ViewModel.StopOperation();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsVisible = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The view model is disposed whenever the page disappears, so OnAppearing only sets
            // IsVisible again and reloads nothing.
            ViewModel.Dispose();
        }
    }
}
