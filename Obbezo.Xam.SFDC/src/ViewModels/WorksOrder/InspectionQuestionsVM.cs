using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using Obbezo.Xam.SFDC.Models.Web;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels.WorksOrder
{
    /// <summary>
    /// Inspection questions asked before an operation (or works order line) starts, or when it is
    /// completed. The answers are posted, the page closes and the action the page was opened with
    /// carries on with the start or the end.
    /// </summary>
    public class InspectionQuestionsVM : XamNavigationViewModel
    {
        #region Constructors
        public InspectionQuestionsVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
        }
        #endregion

        /// <summary>
        /// Exactly one of these is set by the page constructor: the plain start (supplementary
        /// operations), the start of one operation (operations list, rework flag), or the end of an
        /// operation with the quantity completed.
        /// </summary>
        public Action StartActivityAction;
        public Action<List<Operation>, bool> StartActivityWithNoSupplementaryOperations;
        public Action<decimal> EndActivityAction;

        #region Properties
        public WorkOrder WorkOrder
        {
            get => workOrder;
            set
            {
                if (object.Equals(workOrder, value))
                    return;
                workOrder = value;
                OnPropertyChanged(nameof(WorkOrder));
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        /// <summary>
        /// Zero when the questions are for an operation.
        /// </summary>
        public long SiWorksOrderLineID { get; set; }

        /// <summary>
        /// Zero when the questions are for a works order line.
        /// </summary>
        public long SiOperationID { get; set; }

        public bool IsRework { get; set; }

        public decimal QtyToComplete { get; set; }

        /// <summary>
        /// Completion questions are asked when the page was opened to end an operation.
        /// </summary>
        public bool IsStartInspection => EndActivityAction == null;

        public string PageTitle => (IsStartInspection ? "Start Inspection" : "Completion Inspection") + (WorkOrder != null ? " - " + WorkOrder.WONumber : string.Empty);

        public List<InspectionQuestion> InspectionQuestionsList
        {
            get => inspectionQuestionsList;
            set
            {
                if (Equals(inspectionQuestionsList, value))
                    return;
                inspectionQuestionsList = value;
                OnPropertyChanged(nameof(IsListEmpty));
                OnPropertyChanged(nameof(InspectionQuestionsList));
            }
        }

        /// <summary>
        /// Only true for a loaded, empty list.
        /// </summary>
        public bool IsListEmpty => InspectionQuestionsList != null && InspectionQuestionsList.Count == 0;

        #region Backing fields
        private WorkOrder workOrder;
        private List<InspectionQuestion> inspectionQuestionsList;
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Loads the questions of the operation (or works order line) for this stage, in question
        /// order.
        /// </summary>
        public async Task LoadData()
        {
            IsBusy = true;
            try
            {
                List<InspectionQuestion> questions = null;
                await LoadAction(async () =>
                {
                    questions = await DataService.GetInspectionQuestions(ForeignID, ForeignType, IsStartInspection);
                }, "Collecting Inspection Questions...");

                InspectionQuestionsList = (questions ?? new List<InspectionQuestion>()).OrderBy(q => q.QuestionOrder).ToList();
                OnPropertyChanged(nameof(PageTitle));
            }
            catch (Exception ex)
            {
                RequestAlert("Inspection Questions Error", "Unable to collect inspection questions. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private long ForeignID => SiOperationID > 0 ? SiOperationID : SiWorksOrderLineID;

        private string ForeignType => SiOperationID > 0 ? "Operation" : "WorksOrderLine";

        /// <summary>
        /// Keeps the photo as the question's answer and shows it.
        /// </summary>
        public void PhotoSelected(MediaFile photo, InspectionQuestion question)
        {
            if (photo == null || question == null)
                return;

            question.Image = File.ReadAllBytes(photo.Path);
            question.ImageType = Path.GetExtension(photo.Path).TrimStart('.');
            question.ImgSourcce = ImageSource.FromFile(photo.Path);
            question.ViewImage = true;

            // ViewImage does not notify, so the list is handed to the page again.
            if (InspectionQuestionsList != null)
                InspectionQuestionsList = new List<InspectionQuestion>(InspectionQuestionsList);
        }

        /// <summary>
        /// Puts each answer in the text form that is posted; null when the question is unanswered.
        /// </summary>
        private static string AnswerText(InspectionQuestion question)
        {
            if (question.IsDateTime)
                return (question.DateAnswer.Date + question.TimeAnswer).ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            if (question.IsTimePeriod)
                return question.TimePeriodAnswer != null ? question.TimeAnswer.ToString() : null;
            if (question.IsSelection)
                return question.SingleSelectAnswer;
            if (question.IsSelectionMany)
                return question.MultiSelectAnswer;
            if (question.IsYesNo)
                return question.YesAnswer ? "Yes" : question.NoAnswer ? "No" : null;
            if (question.IsPhoto || question.IsFile)
                return question.Image != null ? question.ImageType : null;
            return question.Answer;
        }

        /// <summary>
        /// Checks the answers (mandatory questions answered, numbers inside their limits, numbers
        /// outside the warning limits confirmed), posts them and, once they are accepted, closes the
        /// page and carries on with the start or end.
        /// </summary>
        public async Task OnConfirmCommand()
        {
            var questions = InspectionQuestionsList ?? new List<InspectionQuestion>();

            foreach (var question in questions)
            {
                var answer = AnswerText(question);

                if (string.IsNullOrWhiteSpace(answer))
                {
                    if (question.IsMandatory)
                    {
                        RequestAlert("Inspection Questions", $"Question {question.QuestionOrder} must be answered", "OK", null);
                        return;
                    }
                    continue;
                }

                if (question.IsNumber)
                {
                    if (!decimal.TryParse(answer, out var value))
                    {
                        RequestAlert("Inspection Questions", $"The answer to question {question.QuestionOrder} must be a number", "OK", null);
                        return;
                    }

                    if (question.UseLimits && (value < question.LowerLimit || value > question.UpperLimit))
                    {
                        RequestAlert("Inspection Questions", $"The answer to question {question.QuestionOrder} must be between {question.LowerLimit:0.####} and {question.UpperLimit:0.####}", "OK", null);
                        return;
                    }

                    if (question.UseWarnings)
                    {
                        string warning = null;
                        if (value > question.UpperWarningLimit)
                            warning = question.UpperWarningText;
                        else if (value < question.LowerWarningLimit)
                            warning = question.LowerWarningText;

                        if (warning != null && !await RequestYesNo("Inspection Warning", $"Question {question.QuestionOrder}: {warning}\n\nDo you wish to continue?"))
                            return;
                    }
                }

                question.Answer = answer;
            }

            try
            {
                IsBusy = true;

                if (questions.Count > 0)
                {
                    foreach (var question in questions)
                    {
                        question.ForeignID = ForeignID;
                        question.ForeignType = ForeignType;
                        question.ForeignReference = WorkOrder?.WONumber;
                    }

                    HttpResponse result = null;
                    await LoadAction(async () =>
                    {
                        result = await DataService.PostInspectionQuestions(questions);
                    }, "Saving Inspection Answers...");

                    if (result == null || (result.HttpCode != "OK" && result.HttpCode != "Created"))
                    {
                        RequestAlert("Inspection Questions Error", "The answers were not saved. Please try again", "OK", null);
                        return;
                    }
                }

                await PopAsync();

                if (StartActivityAction != null)
                    StartActivityAction.Invoke();
                else if (StartActivityWithNoSupplementaryOperations != null)
                    StartActivityWithNoSupplementaryOperations.Invoke(null, IsRework);
                else
                    EndActivityAction?.Invoke(QtyToComplete);
            }
            catch (Exception ex)
            {
                RequestAlert("Inspection Questions Error", "Unable to save the answers. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
