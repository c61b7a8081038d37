using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Workflow;
using Obbezo.Xam.SM.Views;
using FormsToolkit;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Objects.Classes;
using System;
using Obbezo.Xam.SM.Models.Context;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace Obbezo.Xam.SM.UICoordinators
{
    public class QuestionsUICoordinator
    {
        /// <summary>
        /// For a signature that already has an answer, the user chooses between preview and
        /// replace. Every other question goes straight to answering.
        /// </summary>
        public static async Task QuestionAnswerRequired(Models.Interfaces.IQuestionAnswer qa)
        {
            // Both branches complete this source, so the await below always waits for either the
            // dialog or the immediate result.
            var previewCompletionSource = new TaskCompletionSource<string>();


            if (qa.HasAnswer && (qa.QuestionType == QuestionType.Photo || qa.QuestionType == QuestionType.File))
            {
                //Ask if answered already
                MessagingService.Current.SendMessage("DisplayBlockingQuestion",
                new MessagingServiceChoice()
                {
                    Items = new[] { "Preview Existing", "Replace with new" },
                    Cancel = "Cancel",
                    Title = qa.QuestionText,
                    OnCompleted = (choiceResult) =>
                    {
                        // TrySetResult ignores any repeat callback from the dialog, which stops a
                        // second completion from throwing.
                        previewCompletionSource.TrySetResult(choiceResult);
                    }
                });
            }
            else
            {
                //Answer the New Question
                previewCompletionSource.TrySetResult("Replace with new");
            }


            var previewResult = await previewCompletionSource.Task;
            // Cancel and any unexpected choice fall to the default case and leave the answer
            // unchanged.
            switch (previewResult)
            {
                case "Preview Existing":
                    // The flag is true only for uploaded files, so photos taken in the app are
                    // previewed the other way.
                    await FilePreviewCoordinator.PreviewFile(qa.Answer, qa.QuestionType == QuestionType.File);
                    break;
                case "Replace with new":

                    var completionSource = new TaskCompletionSource<string>();

                    QuestionCoordinator.AnswerQuestion(qa, completionSource);

                    var answer = await completionSource.Task;

                    // An empty or null result means nothing was entered, so the previous answer is
                    // kept rather than cleared.
                    if (!string.IsNullOrEmpty(answer)) qa.Answer = answer;

                    break;
                default:
                    break;
            }



        }

        /// <summary>
        /// Manages how a piece of equipment is viewed, takes user to Equipment Details page which shows information for equipment and its reports. Several user settings control what info is shown.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="Appointment"></param>
        /// <param name="showHistory"></param>
        /// <returns></returns>
        public static async Task<Page> ViewEquipmentItem(AppointmentEquipment item, WorkAppointment Appointment, bool showHistory)
        {
            var reportsPage = await GetEquipmentReportsPage(item, Appointment);

            // The asset-attribute setting is read on every call, so a changed setting applies the
            // next time the page opens.
            bool showAssetAttributes = Models.Context.SMAppContext.Instance.GetSettingValue<bool>(AppSettings.ShowAssetAttributes);

            return new Views.EquipmentDetailsPage(item, Appointment, reportsPage, showHistory, showAssetAttributes);

        }

        /// <summary>
        /// Returns null when no report exists and none can be created: the workflow choice was
        /// cancelled, or workflows exist but none apply to this appointment.
        /// </summary>
        public static async Task<Page> GetAddEquipmentReportPage(AppointmentEquipment AppEquip, CaseAppointment appointment)
        {
            Page equipmentReportPage = null;

            EquipmentQuestionResponse activeReport = AppEquip.GetReportForThisAppointment();

            //If there is no report for this appointment and legacy mode is off, try loading any active report
            bool legacyMode = Models.Context.SMAppContext.Instance.GetSettingValue<bool>(AppSettings.Legacy_MultiReport_Mode);

            // In legacy mode only a report tied to this appointment is reused. Otherwise any
            // report still active for the equipment on this appointment ID is picked up.
            if (activeReport == null && !legacyMode)
            {
                activeReport = AppEquip.Equipment.GetActiveReport(appointment.ObbezoAppointmentID);
            }

            //If no report found and in legacy mode or no report at all was started then
            if (activeReport == null && (legacyMode || AppEquip.HasNoReport))
            {
                //Check if workflow reports is an option
                var workflows = EquipmentCoordinator.GetEquipmentWorkflows(AppEquip.Equipment, appointment.ObbezoAppointmentID, out var hasWorkflow);

                //Create one if there are multiple workflows to choose from
                if (workflows.Count() > 1)
                {
                    var completionSource = new TaskCompletionSource<WorkflowDefinition>();
                    MessagingService.Current.SendMessage("DisplayBlockingQuestion", new MessagingServiceChoice()
                    {
                        Title = "Workflow Selection",
                        Cancel = "Cancel",
                        Items = workflows.Select(c => c.Name).ToArray(),
                        OnCompleted = (result) =>
                        {
                            // Workflows are matched back by display name, so two workflows with
                            // the same name resolve to the first one.
                            if (result != "Cancel")
                            {
                                completionSource.TrySetResult(workflows.FirstOrDefault(c => c.Name == result));
                            }
                            else
                            {
                                completionSource.TrySetResult(null);
                            }
                        }
                    });
                    var wf = await completionSource.Task;
                    //Create the Equipment Report
                    if (wf != null) activeReport = EquipmentCoordinator.CreateWorkflowEquipmentReport(AppEquip, wf);
                }
                else if (workflows.Count() == 1)
                {
                    // With exactly one workflow the report is created without asking the user.
                    activeReport = EquipmentCoordinator.CreateWorkflowEquipmentReport(AppEquip, workflows.First());
                }
                //No Workflow - use regular question set
                else if (!hasWorkflow)
                {
                    // The plain question set is used only when no workflow exists at all. If
                    // workflows exist but none apply, no report is created.
                    activeReport = EquipmentCoordinator.CreateNonWorkflowEquipmentReport(AppEquip);
                }
            }

            //Convert Equipment Report to forms Question Set
            if (activeReport != null)
            {
                equipmentReportPage = new EquipmentReportPage(activeReport, false);
            }

            return equipmentReportPage;
        }

        /// <summary>
        /// Gets an equipment reports page for end user depending on settings. If more than one report or status is in review mode, show the list page. Otherwise the EquipmentReportPage is returned.
        /// </summary>
        /// <param name="AppEquip"></param>
        /// <param name="appointment"></param>
        /// <returns></returns>
        public static async Task<Page> GetEquipmentReportsPage(AppointmentEquipment AppEquip, CaseAppointment appointment)
        {

            //Go to the listing page if:
            //- multiple canned responses to show
            //- report status in further review mode
            //- legacy mode
            if (AppEquip.Equipment.EquipmentQuestionResponses.Count > 1
                || AppEquip.Status == AppointmentEquipment.EquipmentReportStatus.FurtherReviewRequired
                || SMAppContext.Instance.GetSettingValue<bool>(AppSettings.Legacy_MultiReport_Mode))
            {
                // The list page is chosen for more than one stored response, for further review,
                // or for legacy mode. Otherwise the single report page, which may be null, is
                // returned.
                return new EquipmentReportsListPage(AppEquip, appointment);
            }
            else //Get the add equipment page
            {
                return await GetAddEquipmentReportPage(AppEquip, appointment);
            }
        }
    }
}
