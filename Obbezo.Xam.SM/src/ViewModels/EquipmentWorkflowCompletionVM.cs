/*
 * Presents one equipment report as a workflow tree whose items are shown or hidden, and tracks
 * whether every active required question has an answer. Loading looks up the report's workflow
 * definition in the local repository, builds a WorkflowCoordinator from it and the report, and
 * returns the coordinator's items as the list. The coordinator's VisibilityChanged event re-runs
 * FilterList so that only active items stay shown, while each answer's PropertyChanged event
 * refreshes the validation properties. An incomplete report is saved only after the user answers
 * Yes. Saving hands the report, its validity and a Failed or Success status to the unit of work,
 * then pops the page.
 */
using FormsToolkit;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Extensions;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Equipment;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Workflow;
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
    public class EquipmentWorkflowCompletionVM : ListVM<WorkflowCoordinator.WorkflowTreeItem>
    {
        public delegate EquipmentWorkflowCompletionVM Factory(EquipmentQuestionResponse report, bool viewOnly);

        /// <summary>
        /// A no-op command returned as ItemSelectedCommand, so selecting a tree item does nothing.
        /// </summary>
        private Command _ItemSelectedCommand = new Command(() => { });

        public EquipmentWorkflowCompletionVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, EquipmentQuestionResponse report, bool viewOnly) :
            base(uow, repo, errorHandler)
        {
            Report = report;
            ReadOnly = viewOnly;
        }

        #region Properties

        public int ValidationCount
        {
            get
            {
                // Counts items that are active, carry a required question and have an answer
                // object whose HasAnswer is false. An item with no question counts as not
                // required, and an item with no answer object counts as answered. Example: 4
                // active required items, one with no answer object, one answered and two
                // unanswered, give 2. Inactive items never count, so a hidden required question
                // does not block validity.
                return ListItems.Count(c => (c.WorkflowItem.Question?.Required ?? false) && c.IsActive && !(c.AnswerObj?.HasAnswer ?? true));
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

        public override string LoadingMessage => "Loading Workflow";

        public override ICommand ItemSelectedCommand => _ItemSelectedCommand;

        EquipmentQuestionResponse _Report;
        /// <summary>
        /// This property is private, and its setter announces only Report itself; the validation
        /// properties read ListItems, not the report.
        /// </summary>
        EquipmentQuestionResponse Report
        {
            get { return _Report; }
            set
            {
                if (Equals(_Report, value)) return;
                _Report = value;
                OnPropertyChanged(nameof(Report));
            }
        }
        #endregion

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

        WorkflowDefinition _Workflow;
        WorkflowDefinition Workflow
        {
            get { return _Workflow; }
            set
            {
                if (Equals(_Workflow, value)) return;
                _Workflow = value;
                OnPropertyChanged(nameof(Workflow));
            }
        }

        /// <summary>
        /// Null until LoadDataInternal creates it; its VisibilityChanged event drives FilterList.
        /// </summary>
        WorkflowCoordinator Coordinator;
        protected override void FilterList()
        {
            // Keeps only the items that are currently active, so inactive branches of the workflow
            // drop out of the displayed list.
            ListItems.Filter((item) =>
            {
                return item.IsActive;
            });            
        }

        protected override Task<IEnumerable<WorkflowCoordinator.WorkflowTreeItem>> LoadDataInternal()
        {
            // Only SupportFailedEquipmentReports is read here; ShowFailedOption still also
            // requires the report to be valid.
            ShowFailSetting = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.SupportFailedEquipmentReports);
            IsFailed = Report.ReportStatusE == ReportStatuses.Failed;

            // Report must be non-null here; the workflow definition is matched on the report's
            // WorkflowID.
            Workflow = LocalRepo.SingleOrDefault<WorkflowDefinition>(c => c.WorkflowID == Report.WorkflowID, true);

            Coordinator = new WorkflowCoordinator(Workflow, Report);
            Coordinator.VisibilityChanged += Coordinator_VisibilityChanged;

            OnPropertyChanged(nameof(IsValid));
            OnPropertyChanged(nameof(ValidationCount));

            //Register for answer changes
            foreach (var item in Report.QuestionsIDsAndAnswers)
            {
                    // Every answer is watched, not only required ones; ValidationCount itself
                    // filters on Required and IsActive.
                    item.PropertyChanged += EquipmentQuestionsVM_PropertyChanged;
            }

            // The coordinator's full item set becomes the list, and FilterList narrows what is
            // displayed to the active items.
            return Task.FromResult(Coordinator.WorkflowItems as IEnumerable<WorkflowCoordinator.WorkflowTreeItem>);
        }

        void Coordinator_VisibilityChanged(object sender, EventArgs e)
        {
            FilterList();
        }

        void EquipmentQuestionsVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only HasAnswer changes trigger a validation refresh; other property changes are
            // ignored.
            if (e.PropertyName == nameof(QIDandA.HasAnswer))
            {
                OnPropertyChanged(nameof(IsValid));
                // ShowFailedOption depends on IsValid, so its binding is refreshed too.
                OnPropertyChanged(nameof(ShowFailedOption));
                OnPropertyChanged(nameof(ValidationCount));
            }
        }

        #region Command
        public ICommand SubmitCommand => new Command(async () =>
        {
            try
            {
                // An incomplete report can still be submitted once the user answers Yes; No leaves
                // the page open.
                if (!IsValid)
                {
                    // The ValidationErrorsMessage setting only chooses the prompt wording; both
                    // answers lead to the same save path.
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
                    // Returns before the user answers; any save happens later, inside OnCompleted.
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

            // View-only pages pop without a prompt; editable ones pop only after a Yes.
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
                // The current IsValid is sent with the report, so an incomplete report the user
                // confirmed is saved with false, and the status follows IsFailed. The page pops in
                // the unit of work's completion callback inside LoadAction.
                await UoW.EquipmentQuestions(Report, IsValid, IsFailed ? ReportStatuses.Failed : ReportStatuses.Success, async () =>
                {
                    await PopAsync();
                });
            }, "Submitting Equipment Questions");
        }
        #endregion
    }
}
