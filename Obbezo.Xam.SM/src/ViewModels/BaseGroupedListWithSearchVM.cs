/*
 * Gives list screens a shared base in which data comes from an abstract LoadDataInternal, is
 * handed to the main thread, reset into a FilterableObservableCollection and then re-filtered
 * through the virtual FilterList. Two search variants override FilterList. One filters a flat list
 * by FilterText. The other filters the items inside each group and then hides groups left with no
 * items. Selection goes through SelectedItem or SelectedSubItem, which run ItemSelectedCommand
 * unless IsFocusing is set, as SetSelectedItem does. AppointmentQuestionsVM builds on a separate
 * list base to load a work appointment's questions, track unanswered required ones and submit
 * them, asking first when any are missing.
 */
using FormsToolkit;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Obbezo.Xam.Common.Models.Classes;

namespace Obbezo.Xam.SM.ViewModels
{
    /// <summary>
    /// TGroup is itself a filterable collection of T, so ListItems holds groups and FilterText is
    /// matched against the items within them, not against the groups.
    /// </summary>
    public abstract class BaseGroupedListWithSearchVM<TGroup, T, TRepo> : BaseListVM<TGroup, TRepo> where TGroup : FilterableObservableCollection<T> where T : ISearchable<T>
    {
        public BaseGroupedListWithSearchVM(TRepo repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {

        }
        string _FilterText;
        public string FilterText
        {
            get
            {
                return _FilterText;
            }
            set
            {
                if (string.Equals(_FilterText, value, StringComparison.Ordinal))
                {
                    return;
                }
                if (value != _FilterText)
                {
                    _FilterText = value;

                    // Each change of text re-filters at once, so every keystroke runs the whole
                    // filter pass over all groups.
                    OnPropertyChanged(nameof(HasFilter));
                    OnPropertyChanged();
                    FilterList();
                }
            }
        }
       
        T _selectedSubItem;
        public T SelectedSubItem
        {
            get => _selectedSubItem;
            set
            {
                if (Equals(_selectedSubItem, value)) return;
                _selectedSubItem = value;
                // Null is stored but raises no notification, command or event, so clearing the
                // selection is silent; only a non-null item is announced.
                if (value == null)
                {
                    return;
                }
                else
                {
                    OnPropertyChanged();
                    // IsFocusing is checked so a selection made from code updates the view without
                    // running the command; the event below still fires either way.
                    if (!IsFocusing) ItemSelectedCommand?.Execute(value);
                    activeSubItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(value));
                }
            }
        }

        event EventHandler<SelectedItemChangedEventArgs> activeSubItemChanged;
        public event EventHandler<SelectedItemChangedEventArgs> ActiveSubItemChanged
        {
            add
            {
                activeSubItemChanged += value;
            }
            remove
            {
                activeSubItemChanged -= value;
            }
        }
        /// <summary>
        /// Virtual so a subclass can match differently; the default hands each item to its own
        /// SearchFunction together with the current FilterText.
        /// </summary>
        protected virtual Func<T, bool> FilterFunction => (c) => c.SearchFunction(c, FilterText);
        protected virtual bool HasFilter => !string.IsNullOrEmpty(FilterText);
        /// <summary>
        /// Runs in two passes: first each group filters its own items, then the outer collection
        /// keeps only groups whose Count is above zero. With no text, each group's filter is
        /// cleared instead, and the same Count &gt; 0 pass follows.
        /// </summary>
        protected override void FilterList()
        {
            if (!HasFilter)
            {
                ListItems.ForAllChildren((item)=>item.ClearFilter());
                ListItems.Filter(c => c.Count > 0);
                return;
            }
            // Read once so every group is filtered with the same delegate.
            var func = FilterFunction;
            ListItems.ForAllChildren(item => item.Filter(func));
            ListItems.Filter(c => c.Count > 0);
        }
    }

    /// <summary>
    /// T is the item type of ListItems, which for the grouped variant is a whole group rather than
    /// a single entry.
    /// </summary>
    public abstract class BaseListVM<T, TRepo> : BaseNavigationViewModel<TRepo>
    {
        bool _IsProcessing;
        public bool IsProcessing
        {
            get => _IsProcessing;
            set
            {
                if (_IsProcessing == value) return;
                _IsProcessing = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The field initializer has already created ListItems, so the handler can be attached
        /// here; each Filtered event re-raises IsListEmpty because filtering can change Count.
        /// </summary>
        public BaseListVM(TRepo repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
            ListItems.Filtered += ListItems_Filtered;
        }

        private void ListItems_Filtered(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(IsListEmpty));
        }

        public abstract String LoadingMessage { get; }
        public abstract ICommand ItemSelectedCommand { get; }
        protected abstract Task<IEnumerable<T>> LoadDataInternal();
        /// <summary>
        /// Set only around selection made from code, as in SetSelectedItem, to keep
        /// ItemSelectedCommand from running.
        /// </summary>
        protected bool IsFocusing;
        T _selectedItem;
        public T SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value)) return;
                _selectedItem = value;
                if (value == null)
                {
                    return;
                }
                else
                {
                    OnPropertyChanged();
                    if (!IsFocusing) ItemSelectedCommand?.Execute(value);
                    activeItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(value));
                }
            }
        }
        /// <summary>
        /// Resetting to default first makes the setter see a change even when item is already
        /// selected, so the notification and ActiveItemChanged fire again, while IsFocusing keeps
        /// ItemSelectedCommand from running.
        /// </summary>
        public void SetSelectedItem(T item)
        {
            IsFocusing = true;
            SelectedItem = default(T);
            SelectedItem = item;
            IsFocusing = false;
        }
        public string ActiveItemChangedEventName => "ActiveItemChanged";
        event EventHandler<SelectedItemChangedEventArgs> activeItemChanged;
        public event EventHandler<SelectedItemChangedEventArgs> ActiveItemChanged
        {
            add
            {
                activeItemChanged += value;
            }
            remove
            {
                activeItemChanged -= value;
            }
        }
        FilterableObservableCollection<T> _ListItems = new FilterableObservableCollection<T>();
        bool _HasLoaded;
        /// <summary>
        /// Stays false until the first data set is applied, so IsListEmpty reports false before
        /// anything has loaded rather than an empty state.
        /// </summary>
        bool HasLoaded
        {
            get => _HasLoaded;
            set
            {
                if (_HasLoaded == value) return;
                _HasLoaded = value;
                OnPropertyChanged(nameof(IsListEmpty));
                OnPropertyChanged(nameof(HasLoaded));
            }
        }
        /// <summary>
        /// Example: before any load this is false even with no items; after a load that leaves
        /// Count at zero it is true.
        /// </summary>
        public bool IsListEmpty => HasLoaded && ListItems.Count == 0;
        public FilterableObservableCollection<T> ListItems => _ListItems;

        protected virtual void FilterList()
        {

        }

        /// <summary>
        /// A new Command is built on each read of the property. The refresh runs only after
        /// EnsureRefreshSafe agrees, keeps the current filter by passing false, and clears IsBusy
        /// whether or not it went ahead.
        /// </summary>
        public ICommand RefreshCommand => new Command(async () => {
            if(await EnsureRefreshSafe())
            {
                await BeforeRefresh();
                await LoadData(false);
            }
            IsBusy = false; });
        protected virtual async Task BeforeRefresh()
        {
            await Task.Delay(0);
        }
        /// <summary>
        /// Resolves to true at once when there are no unsaved changes; otherwise it waits, with no
        /// time limit, until the question's OnCompleted callback supplies the user's answer.
        /// </summary>
        private async Task<bool> EnsureRefreshSafe()
        {
            var tcs = new TaskCompletionSource<bool>();
            if ( HasUnsavedChanged )
            {
                MessagingService.Current.SendMessage(CommonMessageKeys.DisplayQuestion, new MessagingServiceQuestion {
                    Title = "Confirm",
                    Question = "There are uncommitted changes on this list that will be lost if you refresh it, do you wish to continue?",
                    Positive = "Yes",
                    Negative = "No",
                    OnCompleted = (System.Boolean cont) =>
                    {
                        tcs.TrySetResult(cont);
                    },
                });
            }
            else
            {
                tcs.TrySetResult(true);
            }
            return await tcs.Task;
        }
        /// <summary>
        /// Subclasses override this to make a refresh ask for confirmation first.
        /// </summary>
        protected virtual Boolean HasUnsavedChanged => false;
        /// <summary>
        /// A refresh passes false so the filter the user typed is kept over the new data. A silent
        /// load shows no loading overlay.
        /// </summary>
        public async Task LoadData(bool clearFilters = true, bool silent = false)
        {

            try
            {
                // A silent load skips LoadAction and its LoadingMessage but still goes through
                // SetListItems and the same catch.
                if (silent)
                {
                    SetListItems(await LoadDataInternal(), clearFilters);
                    return;
                }
                await LoadAction(async () =>
                {
                    var dataList = await LoadDataInternal();
                    SetListItems(dataList, clearFilters);
                }, LoadingMessage);

            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e);
            }
        }

        /// <summary>
        /// Shows data supplied by the caller instead of calling LoadDataInternal; unlike LoadData
        /// it has no catch of its own, so a failure leaves this method to the caller.
        /// </summary>
        public async Task PushData(IEnumerable<T> data, bool clearFilters = true)
        {
            await LoadAction(() =>
                {
                    SetListItems(data, clearFilters);
                    return Task.Delay(0);
                }, LoadingMessage);
        }

        /// <summary>
        /// The reset, HasLoaded and re-filter are handed to the main thread together, so the
        /// collection bound to the view changes there and the current filter is applied to the new
        /// items straight away.
        /// </summary>
        void SetListItems(IEnumerable<T> list, bool clearFilters)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ListItems.Reset(list, clearFilters);
                HasLoaded = true;
                FilterList();
            }
);
            // After the first load the HasLoaded setter returns early and raises nothing, so this
            // line is what announces IsListEmpty for later loads.
            OnPropertyChanged(nameof(IsListEmpty));
        }
    }

    public abstract class BaseListWithSearchVM<T, TRepo> : BaseListVM<T, TRepo> where T : ISearchable<T>
    {
        public BaseListWithSearchVM(TRepo repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
        }
        string _FilterText;
        public string FilterText
        {
            get
            {
                return _FilterText;
            }
            set
            {
                if (string.Equals(_FilterText, value, StringComparison.Ordinal))
                {
                    return;
                }
                if (value != _FilterText)
                {
                    _FilterText = value;
                    OnPropertyChanged();
                    FilterList();
                }
            }
        }

        /// <summary>
        /// Matches every item against FilterText; null or empty text clears the filter instead.
        /// </summary>
        protected override void FilterList()
        {
            if( string.IsNullOrEmpty( FilterText ) )
            {
                ListItems.ClearFilter();
            }
            else
            {
                ListItems.Filter((c) => c.SearchFunction(c, FilterText));
            }
        }
    }

    /// <summary>
    /// Holds one response per question of a work appointment; the Factory delegate builds an
    /// instance from just a CaseAppointment.
    /// </summary>
    public class AppointmentQuestionsVM : Base.ListVM<AppointmentQuestionResponse>
    {
        public delegate AppointmentQuestionsVM Factory(CaseAppointment app);


        WorkAppointment _Appointment;
        public WorkAppointment Appointment { get => _Appointment; set { if (Equals(_Appointment, value)) return; _Appointment = value; OnPropertyChanged(); } }

        /// <summary>
        /// Counts required questions with no answer; for example, three required with one answered
        /// gives 2, and IsValid is then false.
        /// </summary>
        public int ValidationCount => ListItems.Count(c => c.AppointmentQuestion.Required && !c.HasAnswer);
        public bool IsValid => ValidationCount == 0;
        String _ValidationMessage;
        public String ValidationMessage { get => _ValidationMessage;
            set {
                if(string.Equals(_ValidationMessage, value, StringComparison.Ordinal)) return;
                _ValidationMessage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only a WorkAppointment is accepted: for any other CaseAppointment, or null, the as cast
        /// yields null and the constructor throws.
        /// </summary>
        public AppointmentQuestionsVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, CaseAppointment app) : base(uow, repo, errorHandler)
        {
            Appointment = app as  WorkAppointment;
            if( Appointment == null)
            {
                throw new Exception("Parameter is null or not a Work Appointment");
            }
        }
        public override string LoadingMessage => "Loading Questions";

        ICommand _ItemSelectedCommand = new Command(() => { });
        public override ICommand ItemSelectedCommand => _ItemSelectedCommand;

        /// <summary>
        /// Fills each response and its question from the local repository, then listens to the
        /// required ones so that answering them refreshes IsValid and ValidationCount. Optional
        /// questions are not watched because they never enter either count.
        /// </summary>
        protected override async Task<IEnumerable<AppointmentQuestionResponse>> LoadDataInternal()
        {
            var list = AppointmentCoordinator.GetQuestionAnswers(Appointment);
            foreach (var eq in list)
            {
                LocalRepo.PopulateChildren(eq);
                LocalRepo.PopulateChildren(eq.AppointmentQuestion);
                if (eq.AppointmentQuestion.Required)
                {
                    eq.PropertyChanged += EquipmentQuestionsVM_PropertyChanged;
                }
            }
            OnPropertyChanged(nameof(IsValid));
            OnPropertyChanged(nameof(ValidationCount));
            return list;
        }

        private void EquipmentQuestionsVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if( e.PropertyName == nameof(AppointmentQuestionResponse.HasAnswer))
            {
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(ValidationCount));
            }
        }

        /// <summary>
        /// When required answers are missing, the user is asked whether to submit anyway. The
        /// answer arrives in a callback that runs outside this try, so it has its own catch.
        /// </summary>
        public ICommand SubmitCommand => new Command(async () =>
        {
            try
            {
                if( !IsValid )
                {

                    MessagingService.Current.SendMessage(CommonMessageKeys.DisplayQuestion, new MessagingServiceQuestion
                    {
                        Title = "Validation Errors",
                        Negative = "No",
                        Positive = "Yes",
                        Question = "Mandatory questions are incomplete, would you like to continue?",
                        OnCompleted = async (c) =>
                        {
                            try
                            {
                                if (c)
                                {
                                    await SaveAppointmentQuestions();
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorHandler.HandleError(ex);
                            }
                        }
                    });
                }
                else
                {
                    await SaveAppointmentQuestions();
                }
            }
            catch( Exception e )
            {
                ErrorHandler.HandleError(e);
            }
        });            

        private async Task SaveAppointmentQuestions()
        {
            await LoadAction(async () =>
            {
                // ListItems.ToList() passes a snapshot of the responses, and IsValid tells the
                // save whether required answers were missing. The last argument is a callback that
                // sends ChangeCaseView, to ad hoc basic entry for an ad hoc appointment and to the
                // overview otherwise.
                await UoW.AppointmentQuestions(Appointment, IsValid, ListItems.ToList(), async () =>
                {
                    if (Appointment.AdHoc)
                    {
                        MessagingCenter.Instance.Send(new Models.Objects.Infrastructure.CaseNavigationRequest(MenuType.AdHocBasicEntry, ((CaseAppointment)Appointment).ObbezoAppointmentID), "ChangeCaseView");
                    }
                    else
                    {
                        MessagingCenter.Instance.Send(new Models.Objects.Infrastructure.CaseNavigationRequest(MenuType.Overview, ((CaseAppointment)Appointment).ObbezoAppointmentID), "ChangeCaseView");
                    }
                });
            }, "Submitting Appointment Questions");
        }
    }
}
