/*
 * Drives a page that lists the question-and-answer items of one equipment report and tracks
 * whether every required question is answered. The report and a view-only flag come in through the
 * constructor. Loading reads app settings, seeds the failed flag from the report's status, and
 * subscribes to the required questions so that answer changes refresh ValidationCount, IsValid and
 * ShowFailedOption. Submitting either saves at once or, when required answers are missing, first
 * asks the user through the messaging service. Saving hands the report, its validity and a Failed
 * or Success status to the unit of work and pops the page once that completes.
 */
using FormsToolkit;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Extensions;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Equipment;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class EquipmentReportVM : ListVM<QIDandA>
    {
        public delegate EquipmentReportVM Factory(EquipmentQuestionResponse report, bool viewOnly);

        /// <summary>
        /// A no-op command returned as ItemSelectedCommand, so tapping a list item does nothing on
        /// this page.
        /// </summary>
        private Command _ItemSelectedCommand = new Command(() => { });

        public EquipmentReportVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, EquipmentQuestionResponse report, bool viewOnly) :
            base(uow, repo, errorHandler)
        {
            Report = report;
            ReadOnly = viewOnly;
        }
        #region Properties

        /// <summary>
        /// Counts required questions whose HasAnswer is false; a null report or null question list
        /// gives 0. For example, 5 questions with 3 required and 1 of those answered gives 2, so
        /// IsValid is false.
        /// </summary>
        public int ValidationCount
        {
            get
            {
                return Report?.QuestionsIDsAndAnswers?.Count(c => c.EquipmentQuestion.Required && !c.HasAnswer) ?? 0;
            }
        }

        public bool IsValid
        {
            get
            {
                return ValidationCount == 0;
            }
        }

        bool _IsFailed;
        public bool IsFailed
        {
            get { return _IsFailed; }
            set
            {
                if (_IsFailed != value)
                {
                    _IsFailed = value;
                    OnPropertyChanged(nameof(IsFailed));
                }
            }
        }

        /// <summary>
        /// This is computed with no setter, so any change to ShowFailSetting or IsValid must raise
        /// a notification for this name. The ShowFailSetting setter, the Report setter and the
        /// answer-change handler all do so.
        /// </summary>
        public bool ShowFailedOption => ShowFailSetting && IsValid;

        bool _ShowFailSetting;
        public bool ShowFailSetting
        {
            get { return _ShowFailSetting; }
            set
            {
                if (_ShowFailSetting != value)
                {
                    _ShowFailSetting = value;
                    OnPropertyChanged(nameof(ShowFailedOption));
                    OnPropertyChanged(nameof(ShowFailSetting));
                }
            }
        }

        string _ValidationMessage;
        public string ValidationMessage
        {
            get { return _ValidationMessage; }
            set
            {
                if (!string.Equals(_ValidationMessage, value))
                {
                    _ValidationMessage = value;
                    OnPropertyChanged(nameof(ValidationMessage));
                }
            }
        }

        public override string LoadingMessage => "Loading Questions";

        public override ICommand ItemSelectedCommand => _ItemSelectedCommand;

        bool _ReadOnly;
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set
            {
                if (_ReadOnly != value)
                {
                    _ReadOnly = value;
                    OnPropertyChanged(nameof(ReadOnly));
                }
            }
        }

        EquipmentQuestionResponse _Report;
        public EquipmentQuestionResponse Report
        {
            get { return _Report; }
            set
            {
                // ValidationCount, IsValid and ShowFailedOption are all derived from the report,
                // so each is re-announced along with Report itself.
                if (Equals(_Report, value)) return;
                _Report = value;

                OnPropertyChanged(nameof(ValidationCount));
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(ShowFailedOption));

                OnPropertyChanged(nameof(Report));
            }
        }

        #endregion

        /// <summary>
        /// Report must be non-null here, because its status and question list are read directly.
        /// The fail option is offered only when failed reports are supported and the app is not in
        /// read-only mode. The list items are the report's own question objects, returned
        /// synchronously through Task.FromResult.
        /// </summary>
        protected override Task<IEnumerable<QIDandA>> LoadDataInternal()
        {
            ShowFailSetting = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.SupportFailedEquipmentReports) && !SMAppContext.Instance.GetSettingValue<bool>(AppSettings.ReadOnlyMode);
            IsFailed = Report.ReportStatusE == ReportStatuses.Failed;

            //Register for required property changes so we can update the validation information
            foreach (var question in Report.QuestionsIDsAndAnswers)
            {
                // Only required questions are watched, since an optional question never affects
                // ValidationCount.
                if (question.EquipmentQuestion.Required)
                    question.PropertyChanged += EquipmentQuestionsVM_PropertyChanged; ;
            }

            OnPropertyChanged(nameof(IsValid));
            OnPropertyChanged(nameof(ValidationCount));

            return Task.FromResult(Report.QuestionsIDsAndAnswers as IEnumerable<QIDandA>);
        }
        void EquipmentQuestionsVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts only to HasAnswer changes; other property changes on a question leave the
            // validation state untouched.
            if (e.PropertyName == nameof(QIDandA.HasAnswer))
            {
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(ValidationCount));
                OnPropertyChanged(nameof(ShowFailedOption));
            }
        }

        #region Command

        public ICommand SubmitCommand => new Command(async () =>
        {
            try
            {
                // An incomplete report is not blocked: the user is asked, and only a Yes answer
                // reaches the save, while No leaves the page open.
                if (!IsValid)
                {
                    // The ValidationErrorsMessage setting only chooses which prompt wording is
                    // shown; both lead to the same save.
                    string question = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.ValidationErrorsMessage) ?
                    "Mandatory questions are incomplete, would you like to continue?" :
                    "The report will not be sent back to the office until all required questions are complete. Would you like you continue?";

                    MessagingService.Current.SendMessage("DisplayQuestion", new MessagingServiceQuestion
                    {
                        Title = "Validation Errors",
                        Negative = "No",
                        Positive = "Yes",
                        Question = question,
                        OnCompleted = async (result) =>
                        {
                            if (result)
                            {
                                await SaveEquipmentQuestions();
                            }
                        }
                    });
                    // Returns before the user answers; the save runs later from the OnCompleted
                    // callback.
                    return;
                }

                await SaveEquipmentQuestions();
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e);
            }
        });

        public ICommand BackCommand => new Command(async () =>
        {
            bool pop = true;

            // In view-only mode the page pops without a prompt; otherwise a No answer keeps the
            // user on the report.
            if (!ReadOnly)
                pop = await RequestYesNo("Confirm", "Are you sure you want to come out of the report without saving?");

            if (pop)
            {
                await PopAsync();
            }
        });

        #endregion

        #region Methods

        async Task SaveEquipmentQuestions()
        {
            await LoadAction(async () =>
            {
                // IsValid is passed as it stands now, so an incomplete report that the user
                // confirmed is saved with false. The status is Failed only when IsFailed is set.
                // The page pops in the unit of work's completion callback, all inside LoadAction.
                await UoW.EquipmentQuestions(Report,  IsValid, IsFailed ? ReportStatuses.Failed : ReportStatuses.Success, async () =>
                {
                    await PopAsync();
                });
            }, "Submitting Equipment Questions");
        }
        #endregion
    }
}
