/*
 * Base for list screens that load items from a repository and show them through a filterable
 * collection. LoadData runs LoadDataInternal inside LoadAction, which marks loading and runs on a
 * background task. SetListItems then queues the reset of ListItems onto the main thread, sets
 * HasLoaded and calls FilterList, so a subclass's filter is reapplied to fresh data. Selection
 * goes through SelectedItem. SetSelectedItem sets it from code without running
 * ItemSelectedCommand. RefreshCommand asks the user first when HasUnsavedChanged is true.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using FormsToolkit;
using MvvmHelpers;
using Obbezo.Xam.Common.Models.Classes;
using Obbezo.Xam.Common.Models.Interfaces;
using Xamarin.Forms;

namespace Obbezo.Xam.Common.ViewModels
{
    public abstract class BaseListVM<T, TRepo> : BaseNavigationViewModel<TRepo>
    {
        public event EventHandler<SelectedItemChangedEventArgs> ActiveItemChanged
        {
            add { activeItemChanged += value; }
            remove { activeItemChanged -= value; }
        }
        /// <summary>
        /// True only while SetSelectedItem runs. The SelectedItem setter checks it to skip
        /// ItemSelectedCommand.
        /// </summary>
        protected bool IsFocusing = false;
        public string ActiveItemChangedEventName => nameof(ActiveItemChanged);

        public BaseListVM(TRepo repo, IErrorHandler errorHandler): base(repo, errorHandler)
        {
            // IsListEmpty depends on ListItems.Count, so it is re-announced after each filter
            // pass.
            ListItems.Filtered += ListItems_Filtered;
        }

        private void ListItems_Filtered(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(IsListEmpty));
        }

        private bool _isProcessing;
        public bool IsProcessing
        {
            get { return _isProcessing; }
            set
            {
                if (_isProcessing == value) return;
                _isProcessing = value;
                OnPropertyChanged();
            }
        }

        private T _selectedItem;
        public T SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (Equals(_selectedItem, value))
                    return;
                if (Equals(_selectedItem, value))
                    return;
                // The value is stored before the null check, so assigning null clears the
                // selection silently without notifying, running the command or raising the event.
                _selectedItem = value;
                if (value == null)
                    return;
                OnPropertyChanged();
                if (!IsFocusing)
                {
                    ItemSelectedCommand?.Execute(value);
                }
                activeItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Setting the default first makes the second assignment count as a change even when item
        /// equals the current selection, so ActiveItemChanged fires again. IsFocusing keeps
        /// ItemSelectedCommand from running during both steps.
        /// </summary>
        public void SetSelectedItem(T item)
        {
            IsFocusing = true;
            SelectedItem = default(T);
            SelectedItem = item;
            IsFocusing = false;

        }

        private event EventHandler<SelectedItemChangedEventArgs> activeItemChanged;


        private bool _hasLoaded;
        private bool HasLoaded
        {
            get { return _hasLoaded; }
            set
            {
                if (_hasLoaded == value) return;
                _hasLoaded = value;
                OnPropertyChanged(nameof(IsListEmpty));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Needs HasLoaded, so a list that has not finished its first load is not reported as
        /// empty. For example, before any load it is false, and after a load of zero items it is
        /// true.
        /// </summary>
        public bool IsListEmpty => HasLoaded && ListItems.Count == 0;

        private FilterableObservableCollection<T> _ListItems = new FilterableObservableCollection<T>();
        public FilterableObservableCollection<T> ListItems
        {
            get { return _ListItems; }
        }

        protected virtual void FilterList() { }

        public abstract string LoadingMessage { get; }
        public abstract ICommand ItemSelectedCommand { get; }
        /// <summary>
        /// Each read builds a new Command. A refresh reloads with clearFilters false, so the
        /// current filter survives. IsBusy is reset whether or not the user agreed.
        /// </summary>
        public ICommand RefreshCommand
        {

            get
            {
                return new Command(async () =>
                {
                    if (await EnsureRefreshSafe())
                    {
                        await BeforeRefresh();
                        await LoadData(false);
                    }
                    IsBusy = false;
                });

            }
        }

        protected virtual async Task BeforeRefresh()
        {
            await Task.Delay(0);
        }
        /// <summary>
        /// When there are no unsaved changes, the result is already true. Otherwise the task waits
        /// until the DisplayQuestion receiver calls OnCompleted with the user's answer.
        /// </summary>
        async Task<bool> EnsureRefreshSafe()
        {
            var tcs = new TaskCompletionSource<bool>();
            if (HasUnsavedChanged)
            {
                MessagingService.Current.SendMessage("DisplayQuestion", new MessagingServiceQuestion()
                {
                    Title = "Confirm",
                    Question = $"There are uncommitted changes on this list that will be lost if you refresh it, do you wish to continue?",
                    Positive = "Yes",
                    Negative = "No",
                    OnCompleted = (cont) =>
                    {
                        tcs.TrySetResult(cont);
                    }
                });
            }
            else
            {
                tcs.TrySetResult(true);
            }
            return await tcs.Task;
        }
        protected virtual bool HasUnsavedChanged => false;

        protected abstract Task<IEnumerable<T>> LoadDataInternal();

        /// <summary>
        /// Exceptions from loading are passed to ErrorHandler instead of being thrown. Callers that
        /// don't pass an argument get clearFilters true.
        /// </summary>
        public async Task LoadData(bool clearFilters = true)
        {
            try
            {
                await LoadAction(async () =>
                {
                    var list = await LoadDataInternal();
                    SetListItems(list, clearFilters);
                }, LoadingMessage);
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e);
            }
        }
        /// <summary>
        /// Same path as LoadData but with data the caller already has. There is no catch here, so
        /// failures reach the caller.
        /// </summary>
        public async Task PushData(IEnumerable<T> data, bool clearFilters = true)
        {
            await LoadAction(() =>
            {
                SetListItems(data, clearFilters);
                return Task.Delay(0);
            }, LoadingMessage);
        }

        void SetListItems(IEnumerable<T> list, bool clearFilters)
        {
            // LoadAction runs its work on a thread-pool task, so changes to the bound collection
            // are queued to the main thread. This method returns before the reset has run.
            Device.BeginInvokeOnMainThread(() =>
            {

                    ListItems.Reset(list, clearFilters);
                    HasLoaded = true;
                    // Runs after the reset, so the subclass's current filter is applied to the new
                    // items.
                    FilterList();
            });

            // Raised right away, possibly before the queued reset. The HasLoaded setter raises it
            // again only when HasLoaded first changes to true.
            OnPropertyChanged(nameof(IsListEmpty));
        }

    }


}
