/*
 * Holds the shared state of a loadable list view model: the items collection, the selected item,
 * busy and loaded flags, and a refresh command. LoadData awaits the subclass's LoadDataInternal
 * inside LoadAction and hands the result to SetListItems. SetListItems, on the main thread, resets
 * ListItems, marks the list loaded and calls the FilterList hook that subclasses override.
 * PushData takes the same path with data already in hand. RefreshCommand asks the user to confirm
 * when HasUnsavedChanged is true, then reloads without clearing filters.
 */
using Obbezo.Xam.SFDC.Models.Classes;
using Obbezo.Xam.SFDC.Models.Interfaces;
using System;
using System.Collections.Generic;
using FormsToolkit;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using Autofac;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Classses;

namespace Obbezo.Xam.SFDC.ViewModels.Architecture
{
    public abstract class BaseListVM<T, TRepo> : BaseNavigationViewModel< TRepo>
    {
        FilterableObservableCollection<T> _ListItems = new FilterableObservableCollection<T>();
        bool _isProcessing;
        /// <summary>
        /// Set by SetSelectedItem around programmatic selection; while it is true, the selection
        /// setters here and in the grouped search subclass raise their events but skip
        /// ItemSelectedCommand.
        /// </summary>
        protected bool IsFocusing = false;

        public abstract string LoadingMessage { get; }
        public abstract ICommand ItemSelectedCommand { get; }
        

        public BaseListVM(TRepo repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
            // IsListEmpty depends on ListItems.Count, so each Filtered event from the collection
            // re-raises its change notification.
            ListItems.Filtered += ListItems_Filtered;

        }

        private void ListItems_Filtered(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(IsListEmpty));
        }

        public bool IsProcessing
        {
            get => _isProcessing;
            set
            {
                if (_isProcessing == value)
                    return;
                _isProcessing = value;
                OnPropertyChanged();
            }
        }

        private T _selectedItem;

        public T SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                    return;
                _selectedItem = value;

                // A null value is stored silently, with no notification, command or event.
                if (value == null)
                    return;
                OnPropertyChanged();
                if(!IsFocusing)
                    ItemSelectedCommand?.Execute(value);
                activeItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Resetting to default first makes the setter proceed even when item is already selected.
        /// Example: with A selected, SetSelectedItem(A) stores null, then A again, so
        /// ActiveItemChanged fires for A while ItemSelectedCommand does not run.
        /// </summary>
        public void SetSelectedItem(T item)
        {
            IsFocusing = true;
            SelectedItem = default;
            SelectedItem = item;
            IsFocusing = false;
        }

        public string ActiveItemChangedEventName
        {
            get  {return "ActiveItemChanged";}
        }

        private event EventHandler<SelectedItemChangedEventArgs> activeItemChanged;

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

        protected abstract Task<IEnumerable<T>> LoadDataInternal();

        bool _hasLoaded;

        private bool HasLoaded
        {
            get => _hasLoaded; set
            {
                if (_hasLoaded == value)
                    return;
                _hasLoaded = value;
                OnPropertyChanged(nameof(IsListEmpty));
                OnPropertyChanged(nameof(HasLoaded));
            }
        }

        public bool IsListEmpty
        {
            // False until SetListItems has run once, so a list that has not loaded yet is not
            // reported as empty.
            get => HasLoaded && (ListItems.Count==0);
        }

        public FilterableObservableCollection<T> ListItems
        {
            get => _ListItems;
        }

        protected virtual void FilterList()
        {
            //logic for default filtering goes here; filtering for all child items should be done separately
        }

        public ICommand RefreshCommand
        {
            // A new Command is built on each read, and IsBusy is cleared whether or not the user
            // agreed to refresh.
            get => new Command(async () =>
            {

                if (await EnsureRefreshSafe())
                {
                    await BeforeRefresh();
                    await LoadData(false);
                }
                IsBusy = false;
            });

        }

        protected virtual async Task BeforeRefresh()
        {
            await Task.Delay(0);
        }

        async Task<bool> EnsureRefreshSafe()
        {
            var tcs = new TaskCompletionSource<bool>();
            // The task completes with the user's answer from the question callback, or at once
            // with true when nothing is unsaved, and the caller awaits it in both cases.
            if (HasUnsavedChanged)
            {
                MessagingService.Current.SendMessage("DisplayQuestion",
                    new MessagingServiceQuestion
                    {
                        Title = "Confirm",
                        Question =
                           "There are uncommitted changes on this list that will be lost if you refresh it, do you wish to continue?",
                        Positive = "Yes",
                        Negative = "No",
                        OnCompleted = responseviewmodel =>
                        {
                            tcs.TrySetResult(responseviewmodel);
                        }
                    });
            }
            else
            {
                tcs.TrySetResult(true);
            }
            return await tcs.Task;
        }

        protected virtual bool HasUnsavedChanged { get => false; }

        public async Task LoadData(bool clearFilters = true)
        {
            // Exceptions that reach this method are passed to ErrorHandler and are not rethrown.
            try
            {
                await LoadAction(async () => 
                { 
                    var output = await LoadDataInternal();
                    SetListItems(output, clearFilters);
                }, LoadingMessage);
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e);
            }
        }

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
            // The reset, loaded flag and filtering are queued on the main thread in that order,
            // since FilterList works on the new items; the notification after this call is raised
            // without waiting for the queued work.
            Device.BeginInvokeOnMainThread(() =>
            {
                ListItems.Reset(list, clearFilters);
                HasLoaded = true;
                FilterList();
            });
            OnPropertyChanged(nameof(IsListEmpty));
        } 
    }
}
