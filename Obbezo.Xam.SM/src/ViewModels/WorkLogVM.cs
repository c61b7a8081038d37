/*
 * Backs a screen for viewing, editing and submitting the work log of one WorkAppointment. The
 * constructor stores the appointment and wires SubmitCommand, and LoadData then copies the
 * appointment's fields into bindable properties, picks the team, sets the edit and amend
 * permissions and builds the outstanding-items text from the equipment question checks. Property
 * setters raise change notifications for the computed properties that depend on them. The
 * IsWorkComplete setter may defer its change to a yes/no question, or refuse it with an alert sent
 * through MessagingService. Submitting runs PressSubmitWorkLog, an optional confirmation and then
 * LogCompleted, which saves, marks the log submitted, syncs through the unit of work and requests
 * navigation back to the case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

using FormsToolkit;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Case;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Views;

namespace Obbezo.Xam.SM.ViewModels
{
    public class WorkLogVM : Base.NavigationVM
    {
        #region Loading Flag
        /// <summary>
        /// Like the other backing-field properties here, the setter returns early on an equal
        /// value, so a notification fires only on a real change. In this class it is set true only
        /// at the end of LoadData.
        /// </summary>
        private bool _isLoaded; public bool IsLoaded { get { return _isLoaded; } set { if (_isLoaded == value) return; _isLoaded = value; OnPropertyChanged(nameof(IsLoaded)); } }
        #endregion

        #region Data Properties

        #region Work Log Appointment 
        private WorkAppointment _appointment; public WorkAppointment Appointment { get { return _appointment; } set { if (Equals(_appointment, value)) return; _appointment = value; OnPropertyChanged(nameof(Appointment)); } }

        #endregion

        #region Work Description 
        /// <summary>
        /// Also notifies InvalidWorkDescription, because that flag is computed from this value and
        /// the binding would otherwise show a stale validation state.
        /// </summary>
        private string _workDescription; public string WorkDescription { get { return _workDescription; } set { if (string.Equals(_workDescription, value, StringComparison.Ordinal)) return; _workDescription = value; OnPropertyChanged(nameof(InvalidWorkDescription)); OnPropertyChanged(nameof(WorkDescription)); } }
        #endregion

        #region Further Action
        private string _furtherAction; public string FurtherAction { get { return _furtherAction; } set { if (string.Equals(_furtherAction, value, StringComparison.Ordinal)) return; _furtherAction = value; OnPropertyChanged(nameof(InvalidFurtherAction)); OnPropertyChanged(nameof(FurtherAction)); } }
        #endregion

        #endregion

        #region Utility Bindings

        #region Set Permissions Based On State
        /// <summary>
        /// Notifies CaseTrackingStatusPressed because that getter builds a new RelayCommand whose
        /// CanExecute reads CanEdit, so rebinding picks up the new enabled state.
        /// </summary>
        private bool _canEdit; public bool CanEdit { get { return _canEdit; } set { if (_canEdit == value) return; _canEdit = value; OnPropertyChanged(nameof(CanCompleteWork)); OnPropertyChanged(nameof(CaseTrackingStatusPressed)); OnPropertyChanged(nameof(CanEdit)); } }

        #region Amend
        private bool _canAmend; public bool CanAmend { get { return _canAmend; } set { if (_canAmend == value) return; _canAmend = value; OnPropertyChanged(nameof(CanAmend)); } }
        #endregion
        #endregion

        #region Equipment

        #region Equipment Info
        private bool _uninitialisedEquipmentReport; public bool UninitialisedEquipmentReport { get { return _uninitialisedEquipmentReport; } set { if (_uninitialisedEquipmentReport == value) return; _uninitialisedEquipmentReport = value; OnPropertyChanged(nameof(UninitialisedEquipmentReport)); } }
        #endregion

        #region Mandatory Questions
        /// <summary>
        /// Notifies CanCompleteWork, which is false whenever mandatory equipment answers are
        /// missing.
        /// </summary>
        private bool _mandatoryEquipmentQuestionsMissing; public bool MandatoryEquipmentQuestionsMissing { get { return _mandatoryEquipmentQuestionsMissing; } set { if (_mandatoryEquipmentQuestionsMissing == value) return; _mandatoryEquipmentQuestionsMissing = value; OnPropertyChanged(nameof(CanCompleteWork)); OnPropertyChanged(nameof(MandatoryEquipmentQuestionsMissing)); } }
        #endregion


        #region Optional Questions

        private bool _optionalEquipmentQuestionsMissing; public bool OptionalEquipmentQuestionsMissing { get { return _optionalEquipmentQuestionsMissing; } set { if (_optionalEquipmentQuestionsMissing == value) return; _optionalEquipmentQuestionsMissing = value; OnPropertyChanged(nameof(OptionalEquipmentQuestionsMissing)); } }


        #endregion
        #endregion
        #endregion

        #region Validation

        public bool CanCompleteWork => !MandatoryEquipmentQuestionsMissing && CanEdit;

        public bool InvalidWorkDescription => string.IsNullOrEmpty(WorkDescription);
        /// <summary>
        /// True only when work is explicitly not complete and FurtherAction is null or empty. The
        /// getter of IsWorkComplete never returns null, so the false branch is reached only in
        /// form.
        /// </summary>
        public bool InvalidFurtherAction => IsWorkComplete.HasValue ? !IsWorkComplete.Value && string.IsNullOrEmpty(FurtherAction) : false; 

        /// <summary>
        /// Always true, so SubmitCommand is always executable.
        /// </summary>
        public bool CanSubmit => true;
        #endregion

        #region (Case) Status Controls
        private CaseTrackingStatus _status; public CaseTrackingStatus CaseTrackingStatus { get { return _status; } set { if (Equals(_status, value)) return; _status = value; OnPropertyChanged(nameof(CaseTrackingStatusName)); OnPropertyChanged(nameof(CaseTrackingStatus)); } }

        #region Team
        private List<ObbezoTeam> _teams; public List<ObbezoTeam> Teams { get { return _teams; } set { if (Equals(_teams, value)) return; _teams = value; OnPropertyChanged(nameof(Teams)); } }
        private ObbezoTeam _planned; public ObbezoTeam SelectedTeam { get { return _planned; } set { if (Equals(_planned, value)) return; _planned = value; OnPropertyChanged(nameof(SelectedTeam)); } }
        #endregion

        /// <summary>
        /// Shows "N/A" while no status is selected.
        /// </summary>
        public string CaseTrackingStatusName => CaseTrackingStatus?.Name ?? "N/A";
        #endregion

        #region Is Work Completed
        private bool _isShowingStatusControls; public bool ShowStatus { get { return _isShowingStatusControls; } private set { if (_isShowingStatusControls == value) return; _isShowingStatusControls = value; OnPropertyChanged(nameof(ShowStatus)); } }
        /// <summary>
        /// A null value changes nothing, but the notifications at the end still fire. Setting true
        /// while WorkCompleteComment lists outstanding items does not store the value directly. If
        /// the override setting is on, a question is sent and the answer callback writes the field
        /// itself: yes stores true and prefixes the comment with "Overridden - ", no stores false.
        /// If the setting is off, an alert is shown and the value is refused. False, or true with
        /// no outstanding items, is stored at once, and the comment is reset to the default text.
        /// </summary>
        private bool _isWorkComplete; public bool? IsWorkComplete { get { return _isWorkComplete; } set { if (Equals(IsWorkComplete, value)) return; if (!value.HasValue) { /*Force A Value: Not Null*/ } else if (value.Value && WorkCompleteComment != null && WorkCompleteComment.Length > 0) /*Completed - Show Confirmation*/
                    {
                        // The default text is joined with ", ", so "A, B" becomes "- A\r\n- B" for
                        // a bulleted display. The notifications that follow this block fire before
                        // the user answers, so a bound toggle shows the old value until the
                        // callback runs.
                        if (SMAppContext.Instance.GetSettingValue<bool>(AppSettings.AllowWorkCompleteOverride)) { MessagingService.Current.SendMessage("DisplayQuestion", new MessagingServiceQuestion { Title = "Outstanding Work Items", Question = /*Take Comments - Format*/ (DefaultWorkCompleteComment).Insert(0, "- ").Replace(", ", "\r\n- ") + "\r\n\r\nAre you sure that you want to mark this work as complete?", Positive = "Yes", Negative = "No", OnCompleted = (ans) =>
                        {
                            if (ans)
                            { _isWorkComplete = true; OnPropertyChanged(nameof(IsWorkComplete)); WorkCompleteComment = "Overridden - " + DefaultWorkCompleteComment; }
                            else
                            { _isWorkComplete = false; OnPropertyChanged(nameof(IsWorkComplete)); WorkCompleteComment = DefaultWorkCompleteComment; }; }
                        }); }
                        else { MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert { Title = "Outstanding Work Items", Message = "You cannot mark this work as complete until the following items have been addressed:\r\n\r\n" + (DefaultWorkCompleteComment).Insert(0, "- ").Replace(", ", "\r\n- "), Cancel = "OK"}); }
                    }
                    else/*Not Completed - No Outstanding Work*/ { WorkCompleteComment = DefaultWorkCompleteComment; _isWorkComplete = value.Value; }   /*IsComplete Value is false, good to go*/
                    // InvalidFurtherAction depends on the completion state, so it is refreshed on
                    // every path through the setter.
                    OnPropertyChanged(nameof(InvalidFurtherAction));
                    OnPropertyChanged(nameof(IsWorkComplete));
                }
            }

        #region Comment (Outstanding Jobs)
        /// <summary>
        /// Notifies IsWorkCompleteCommentPopulated, which decides whether the outstanding-items
        /// text counts as present.
        /// </summary>
        private string _workCompleteComment; public string WorkCompleteComment { get { return _workCompleteComment; } set { if (string.Equals(_workCompleteComment, value, StringComparison.Ordinal)) return; _workCompleteComment = value; OnPropertyChanged(nameof(IsWorkCompleteCommentPopulated)); OnPropertyChanged(nameof(WorkCompleteComment)); } }

        /// <summary>
        /// Holds the outstanding-items text built by LoadData. WorkCompleteComment is reset to it,
        /// or prefixed from it, whenever completion changes.
        /// </summary>
        private string _defaultWorkCompleteComment; private string DefaultWorkCompleteComment { get { return _defaultWorkCompleteComment; } set { if (string.Equals(_defaultWorkCompleteComment, value, StringComparison.Ordinal)) return; _defaultWorkCompleteComment = value; OnPropertyChanged(nameof(DefaultWorkCompleteComment)); } }

        public bool IsWorkCompleteCommentPopulated => !string.IsNullOrEmpty(WorkCompleteComment);

        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// CanEdit starts true until LoadData reads the appointment's submitted flag. SubmitCommand
        /// is created once here, unlike the commands that are built on each property read.
        /// </summary>
        public WorkLogVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, WorkAppointment app) : base(uow, repo, errorHandler)
        {
            CanEdit = true;
            Appointment = app;
            // Submission Controls
            SubmitCommand = new RelayCommand(PressSubmitWorkLog, item => CanSubmit);

        }
        #endregion

        #region Functionality Delegates
        /// <summary>
        /// The signature takes only the appointment, which matches the constructor's last
        /// parameter.
        /// </summary>
        public delegate WorkLogVM Factory(WorkAppointment app);
        #endregion

        #region Commands
        #region Loading

        /// <summary>
        /// This must run before the screen is used, because it copies the appointment's values into
        /// the bound properties. It also rebuilds the outstanding-items text from scratch.
        /// </summary>
        public void LoadData()
        {
            // Check for appointment permissions before continuing
            if(Appointment.IsWorkLogSubmitted)
            {
                // A submitted log opens read-only and can be reopened only through AmendCommand.
                CanEdit = false;
                CanAmend = true;
            }
            else
            {
                CanEdit = true;
                CanAmend = false;
            }

            // Populate Teams
            Teams = LocalRepo.QueryList<ObbezoTeam>().Cast<ObbezoTeam>().ToList();
            // A positive team id on the appointment takes priority; otherwise the case's internal
            // team is used. List.Find returns null when no team matches, which leaves no team
            // selected.
            if(Appointment.ObbezoTeamID > 0)
            {
                SelectedTeam = Teams.Find(x => x.TeamId == Appointment.ObbezoTeamID); 
            }
            else
            {
                SelectedTeam = Teams.Find(x => x.TeamId == Appointment.Case.InternalTeamID);
            }

            // Data Controls
            WorkDescription = Appointment.WorkDescription;
            FurtherAction = Appointment.FurtherAction;
            // This runs before the outstanding-items text is computed at the end of this method,
            // so on a first load WorkCompleteComment is still empty and a stored true is accepted
            // without a prompt.
            IsWorkComplete = Appointment.IsWorkComplete;
            CaseTrackingStatus = Appointment.CaseTrackingStatus;
            // Show Status If And Only If Required
            ShowStatus = (SMAppContext.Instance.GetSettingValue<bool>(AppSettings.EnableAppointmentTrackingNotes));

            // Get Equipment Questions
            var (UnitialisedEquipmentReport, MandEquips, OptEquips) = EquipmentCoordinator.HasUnansweredEquipmentQuestions(Appointment);
            // The tuple from HasUnansweredEquipmentQuestions gives three flags: uninitialised
            // reports, missing mandatory answers and missing optional answers.
            UninitialisedEquipmentReport = UnitialisedEquipmentReport;
            MandatoryEquipmentQuestionsMissing = MandEquips;
            OptionalEquipmentQuestionsMissing = OptEquips;
            var sb = new StringBuilder();
            if (MandatoryEquipmentQuestionsMissing)
                sb.Append("Mandatory Equipment Questions missing");
            // The separator is added only when text already exists. With both flags set the result
            // is "Mandatory Equipment Questions missing, Some Equipment Reports have not been
            // initialised yet"; with neither set it is empty, so marking complete goes straight
            // through.
            if (UninitialisedEquipmentReport)
                sb.Append((sb.Length > 0 ? ", " : "") + "Some Equipment Reports have not been initialised yet");
            // Both the shown and the default comment start from the same text.
            WorkCompleteComment = DefaultWorkCompleteComment = sb.ToString();
            
            IsLoaded = true;
        }
        #endregion

        #region Amend Work Log Command
        /// <summary>
        /// This reverses the submitted state that LoadData sets, making the log editable again. A
        /// new command is built on each read.
        /// </summary>
        public ICommand AmendCommand => new Xamarin.Forms.Command(() => { CanEdit = true; CanAmend = false; });


        #region Status Selection
        /// <summary>
        /// Opens the status picker and passes CaseTrackingStatusSelected as the callback that
        /// receives the chosen status. The command can run only while CanEdit is true.
        /// </summary>
        public ICommand CaseTrackingStatusPressed => new RelayCommand(()=> { var view = new CaseTrackingStatusList(CaseTrackingStatusSelected); PushAsync(view); }, () => CanEdit);

        /// <summary>
        /// After storing the status it raises CaseTrackingStatusUpdated. The ?. call skips the
        /// event when nobody has subscribed.
        /// </summary>
        private void CaseTrackingStatusSelected(Models.Objects.Case.CaseTrackingStatus status)
        {
            // Set Status
            CaseTrackingStatus = status;
            // Refresh Case View Binding
            CaseTrackingStatusUpdated?.Invoke();
        }
        public delegate void CaseTrackingStatusUpdatedEvent();
        public event CaseTrackingStatusUpdatedEvent CaseTrackingStatusUpdated;
        #endregion
        #endregion

        #region Save & Submit Work Log

        #region By Commands

        private ICommand _pressSubmitCommand; public ICommand SubmitCommand { get { return _pressSubmitCommand; } set { if (Equals(_pressSubmitCommand, value)) return; _pressSubmitCommand = value; OnPropertyChanged(nameof(SubmitCommand)); } }
        /// <summary>
        /// Because this method is async void, exceptions cannot reach the caller, so they are
        /// caught here. The parameter is unused.
        /// </summary>
        public async void PressSubmitWorkLog(object nothing)
        {
            try
            {
                await LoadAction(async () =>
                {
                    // Check For Fields That Could Be Missing
                    if (!IsWorkComplete.GetValueOrDefault() && string.IsNullOrEmpty(FurtherAction))
                    {
                        // When the user says no, nothing is saved and the screen stays as it is.
                        // The answer arrives through the callback after the LoadAction lambda has
                        // already returned.
                        MessagingService.Current.SendMessage("DisplayQuestion", new MessagingServiceQuestion { Title = "Incomplete Work Log", Question = "Work Complete and Further Action have both not been set - do you want to continue saving?", Positive = "Yes", Negative = "No",OnCompleted = async (ans) =>
                        {
                            if (ans)
                                LogCompleted();
                                }});
                    }
                    else
                    LogCompleted();
                }, "Saving Work Log");
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }
        /// <summary>
        /// Copies the edited values back onto the appointment with IsWorkLogSubmitted cleared,
        /// stores it locally and starts a sync with an empty completion callback that is not
        /// awaited.
        /// </summary>
        public void SaveWorkLog()
        {
            try
            {
                // Appointment Update
                Appointment.IsWorkLogSubmitted = false;
                Appointment.WorkDescription = WorkDescription;
                Appointment.FurtherAction = FurtherAction;
                // A missing completion value is stored as false.
                Appointment.IsWorkComplete = IsWorkComplete.HasValue ? IsWorkComplete.Value : false;
                Appointment.CaseTrackingStatus = CaseTrackingStatus;
                // When no team is selected, the appointment keeps its existing team id.
                if(SelectedTeam != null)
                {
                    Appointment.ObbezoTeamID = SelectedTeam.TeamId;
                }
                // Refresh Case Tracking Status If Required
                if (ShowStatus && CaseTrackingStatus != null)
                    Appointment.CaseTrackingStatusID = CaseTrackingStatus.CaseTrackingStatusID;


                // The local store is updated before the sync call, so the edits are kept locally
                // whatever the sync does.
                LocalRepo.Update(Appointment);

                // Sync
                UoW.SubmitWorkLog(Appointment, async () => { });
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }

        bool CanSaveLog(object item) => CanSubmit;

        /// <summary>
        /// Order matters: SaveWorkLog first stores the fields with the flag cleared, then the flag
        /// is set true and stored again before the awaited sync, whose callback performs
        /// navigation.
        /// </summary>
        private async void LogCompleted()
        {
            try
            {
                SaveWorkLog();
                Appointment.IsWorkLogSubmitted = true;
                LocalRepo.Update(Appointment);

                await UoW.SubmitWorkLog(Appointment, async () =>
                {
                    // Navigate Back To The Case
                    if (SMAppContext.Instance.GetSettingValue<bool>(AppSettings.DisplayAppointmentsNav))
                        MessagingCenter.Instance.Send(
                            new CaseNavigationRequest(MenuType.Overview, Appointment.ObbezoAppointmentID),
                            "ChangeCaseView");
                    else
                        MessagingCenter.Instance.Send(
                            new CaseNavigationRequest(MenuType.Home, Appointment.ObbezoAppointmentID),
                            "ChangeCaseView");
                }); // <- Perform Action On Completion
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        }
        #endregion
        #endregion
   
        #endregion
    }
}
