/*
 * View model for the equipment items of a case appointment, grouped by sublocation and filtered by
 * search text and report status. Passing a selection handler or not chooses between two modes. In
 * selection mode a tapped item goes to the handler, and null goes to it for "no equipment".
 * Otherwise tapping opens the item's questions page, reported items are hidden by default, and an
 * app setting decides whether equipment may be added or removed. Data comes from LoadDataInternal
 * and is reloaded after a removal or when "EquipmentQuestionsAnswered" arrives.
 */
using FormsToolkit;
using Plugin.Connectivity;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Utilities.Misc;
using Obbezo.Xam.SM.UICoordinators;
using Obbezo.Xam.SM.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using DC = Obbezo.Xam.SM.DeviceFeatures;
using Obbezo.Xam.Common.Models.Classes;

namespace Obbezo.Xam.SM.ViewModels
{
    public class CaseEquipmentVM : ViewModels.Base.GroupedListWithSearchVM<AppointmentEquipmentGroup, AppointmentEquipment>
    {
        /// <summary>
        /// The factory matches the last two constructor parameters, so whoever builds it supplies
        /// the rest.
        /// </summary>
        public delegate CaseEquipmentVM Factory(WorkAppointment app, Action<AppointmentEquipment> selectionHandler = null);

        #region Properties
        /// <summary>
        /// The constructor overrides this default: true when browsing, false in selection mode.
        /// </summary>
        private bool _HideReported = true;
        public bool HideReported
        {
            get { return _HideReported; }
            set
            {
                if (_HideReported == value)
                    return;

                _HideReported = value;
                // HasFilter and FilterFunction both depend on this flag; the HideReported
                // notification also makes the handler below rerun FilterList.
                OnPropertyChanged(nameof(HasFilter));
                OnPropertyChanged(nameof(FilterFunction));
                OnPropertyChanged(nameof(HideReported));
            }
        }

        private WorkAppointment _Appointment;
        public WorkAppointment Appointment
        {
            get { return _Appointment; }
            set
            {
                if (Equals(_Appointment, value))
                    return;

                _Appointment = value;
                OnPropertyChanged();
            }
        }

        private bool _AllowEquipmentChanges = false;
        public bool AllowEquipmentChanges
        {
            get { return _AllowEquipmentChanges; }
            set
            {
                if (_AllowEquipmentChanges == value)
                    return;

                _AllowEquipmentChanges = value;
                // The command getter builds a new instance on each read, so this notification
                // makes bindings pick up a fresh command.
                OnPropertyChanged(nameof(RemoveEquipmentCommand));
                OnPropertyChanged(nameof(AllowEquipmentChanges));
            }
        }

        public override string LoadingMessage => "Loading Equipment Reports";


        private ICommand _ItemSelectedCommand;
        public override ICommand ItemSelectedCommand
        {
            get { return _ItemSelectedCommand; }
        }

        private ICommand _SelectNoEquipmentCommand;
        public ICommand SelectNoEquipmentCommand
        {
            get { return _SelectNoEquipmentCommand; }
            set
            {
                if (Equals(_SelectNoEquipmentCommand, value))
                    return;

                _SelectNoEquipmentCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null when browsing; IsSelection and AllowEquipmentChanges are derived from it.
        /// </summary>
        private Action<AppointmentEquipment> SelectionHandler;
        public bool IsSelection => SelectionHandler != null;
        #endregion

        public CaseEquipmentVM(Models.Interfaces.IUnitOfWork uow,
            ILocalRepository repo, IErrorHandler errorHandler, WorkAppointment app, Action<AppointmentEquipment> selectionHandler = null)
            : base(uow, repo, errorHandler)
        {
            Appointment = app;
            SelectionHandler = selectionHandler;
            // Example: with no handler, HideReported is true and the title is "Service Items";
            // with a handler, all items show under "Select Equipment".
            HideReported = selectionHandler == null;
            Title = selectionHandler == null ? "Service Items" : "Select Equipment";

            SelectNoEquipmentCommand = new NoOverlapCommand(SelectNoEquipment);

            if (selectionHandler != null)
            {
                // Selection mode hands the tapped item straight to the handler, with no loading
                // indicator or error handling.
                _ItemSelectedCommand = new Command<AppointmentEquipment>(selectionHandler);
            }
            else
            {
                // Browse mode: the lookup runs inside LoadAction, and any exception it throws
                // comes back out and goes to ErrorHandler.
                _ItemSelectedCommand = new Command<AppointmentEquipment>(async (AppointmentEquipment item) =>
                {
                    try
                    {
                        await LoadAction(async () =>
                        {
                            bool showHistory = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.ShowEquipmentHistory);
                            var page = await QuestionsUICoordinator.ViewEquipmentItem(item, Appointment, showHistory);
                            if (page != null)
                                await PushAsync(page);
                        }
                        , "Loading Workflow Info");
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.HandleError(ex);
                    }
                });
            }

            // Reloads after questions are answered, since report status changes; the base Dispose
            // removes this subscription.
            AddSubscription("EquipmentQuestionsAnswered", async (i) =>
             {
                 await LoadData(true);
             });

            PropertyChanged += CaseEquipmentVM_PropertyChanged;
        }

        private void CaseEquipmentVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only HideReported triggers a refilter here; other property changes pass through.
            if (e.PropertyName == nameof(HideReported))
            {
                FilterList();
            }
        }

        /// <summary>
        /// Hiding reported items counts as a filter even when no search text is set.
        /// </summary>
        protected override bool HasFilter => base.HasFilter || HideReported;

        /// <summary>
        /// Built and compiled again on each read, starting from an always-true predicate. Example:
        /// FilterText "pump" with HideReported true keeps an item only when SearchFunction matches
        /// "pump" and HasNoReport holds.
        /// </summary>
        protected override Func<AppointmentEquipment, bool> FilterFunction
        {
            get
            {
                var filter = PredicateBuilder.True<AppointmentEquipment>();

                if(!string.IsNullOrEmpty(FilterText))
                    filter = filter.And(c => c.SearchFunction(c, FilterText));
                if(HideReported)
                    filter = filter.And(c => c.HasNoReport);

                return filter.Compile();
            }
        }

        /// <summary>
        /// Each read returns a new command; the scanned value becomes FilterText, which drives the
        /// search filter. _Navigation may be null.
        /// </summary>
        public ICommand ScanCommand
        {
            get
            {
                return new NoOverlapCommand(async () =>
                {
                    FilterText = await DC.CameraScan.BarcodeRequested(_Navigation);
                });
            }
        }

        /// <summary>
        /// The command parameter must be an AppointmentEquipment; any other value is ignored. The
        /// confirmation answer arrives later through OnCompleted.
        /// </summary>
        public ICommand RemoveEquipmentCommand
        {
            get
            {
                return new NoOverlapCommand((a) =>
                {
                    try
                    {
                        if (!AllowEquipmentChanges)
                        {
                            MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert()
                            {
                                Message = "Equipment removal has been disallowed",
                                Cancel = "OK",
                                Title = "Invalid action"
                            });
                        }
                        else
                        {
                            if (a is AppointmentEquipment equip)
                            {
                                MessagingService.Current.SendMessage("DisplayQuestion", new MessagingServiceQuestion()
                                {
                                    Question = "Are you sure you want to remove this equipment item from the case?",
                                    Negative = "No",
                                    Positive = "Yes",
                                    Title = "Confirm Removal",
                                    OnCompleted = async (result) =>
                                    {
                                        try
                                        {
                                            if (result)
                                            {
                                                // The cast assumes Appointment is a CaseAppointment
                                                // and throws otherwise. This code runs after the outer
                                                // try block has returned, so its exceptions are passed
                                                // to ErrorHandler here.
                                                await UoW.RemoveEquipmentFromCase(equip.Equipment, ((CaseAppointment)Appointment).Case);
                                                // Reloads so the removed item disappears from the
                                                // groups.
                                                await LoadData(true);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ErrorHandler.HandleError(ex);
                                        }
                                    }
                                });

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.HandleError(ex);
                    }
                });
            }
        }

        public ICommand AddEquipmentCommand
        {
            get
            {
                return new NoOverlapCommand(async () =>
                {
                    try
                    {
                        // Collects the IDs of every item in every group, so the next page knows
                        // which equipment the case already has.
                        var items = ListItems.SelectMany(c => c).Select(c => c.Equipment.ObbezoEquipmentID).ToList();
                        // The cast throws unless Appointment is a CaseAppointment; the catch
                        // passes that to ErrorHandler.
                        await PushAsync(new CustomerEquipmentPage(items, ((CaseAppointment)Appointment).Case));
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.HandleError(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Used by the command and by LoadDataInternal; does nothing when browsing.
        /// </summary>
        private void SelectNoEquipment(object obj)
        {
            SelectionHandler?.Invoke(null);
        }

        protected override Task<IEnumerable<AppointmentEquipmentGroup>> LoadDataInternal()
        {
            // Recomputed on every load: always false in selection mode, otherwise taken from the
            // app setting.
            AllowEquipmentChanges = SelectionHandler == null ? SMAppContext.Instance.GetSettingValue<bool>(AppSettings.AllowEquipmentChanges) : false;

            // Items are grouped by formatted sublocation, and each group is labelled with the
            // sublocation of its first item, which equals the group key. The query is deferred, so
            // Count() and each later enumeration rerun the grouping and create new group objects.
            var toReturn = EquipmentCoordinator.GetAppointmentEquipments(((CaseAppointment)Appointment))
                .GroupBy(c => c.Equipment.SublocationFormatted)
                .Select(c =>
                {
                    AppointmentEquipmentGroup a = new AppointmentEquipmentGroup();
                    (a as FilterableObservableCollection<AppointmentEquipment>).Reset(c, false);
                    a.Sublocation = c.First().Equipment.SublocationFormatted;
                    return a;
                });

            // In selection mode with no equipment, the handler gets null at once, as if "no
            // equipment" had been chosen.
            if (toReturn.Count() == 0 && IsSelection)
            {
                SelectNoEquipment(null);
            }

            return Task.FromResult(toReturn);
        }
    }
}
