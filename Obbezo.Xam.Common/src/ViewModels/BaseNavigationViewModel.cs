/*
 * Base view model that holds a repository and an error handler, tracks loading state and wraps
 * navigation of the app's main page. _Navigation is looked up from Application.Current.MainPage on
 * every access, so the navigation calls do nothing and return null or false when there is no
 * suitable page. PushAsync and PopToRootAsync share the navigating flag, which drops overlapping
 * calls and clears 100 ms after the navigation completes. Dialogs and sounds are requested by
 * sending MessagingService messages. MessagingCenter subscriptions made through AddSubscription
 * are recorded so Dispose can remove them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Dynamic;
using FormsToolkit;
using MvvmHelpers;
using Obbezo.Xam.Common.Models.Enums;
using Obbezo.Xam.Common.Models.Interfaces;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;

namespace Obbezo.Xam.Common.ViewModels
{
    public class BaseNavigationViewModel<TRepo>  : BaseViewModel, INavigation, IDisposable, IViewModel
    {

        private TRepo _LocalRepo;
        protected TRepo LocalRepo
        {
            get { return _LocalRepo; }
            set
            {
                if (Equals(_LocalRepo, value)) return;
                _LocalRepo = value;
                OnPropertyChanged();
            }
        }
        private IErrorHandler _ErrorHandler;
        protected IErrorHandler ErrorHandler
        {
            get { return _ErrorHandler; }
            set
            {
                if (Equals(_ErrorHandler, value)) return;
                _ErrorHandler = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The message name is recorded so Dispose can unsubscribe it later. Subscribing to the
        /// same name twice records it twice.
        /// </summary>
        protected void AddSubscription(string message, Action<object> action)
        {
            _subscriptions.Add(message);
            MessagingCenter.Subscribe(this, message, action);
        }

        private List<string> _subscriptions = new List<string>();
        /// <summary>
        /// Set by PushAsync and PopToRootAsync when they start a navigation. It is cleared after
        /// the navigation plus a 100 ms delay, or at once when no navigation is available.
        /// </summary>
        bool navigating = false;

        public BaseNavigationViewModel(TRepo repo, IErrorHandler errorHandler)
        {
            LocalRepo = repo;
            ErrorHandler = errorHandler;

            // Refreshes bindings to IsBackgroundLoading whenever any sender publishes this
            // message.
            AddSubscription("BackgroundDataLoadStateChanged", o =>
            {
                OnPropertyChanged("IsBackgroundLoading");
            });
        }

        private bool _IsLoading;
        public bool IsLoading
        {
            get { return _IsLoading; }
            set
            {
                if (_IsLoading == value) return;
                if (value == _IsLoading) return;
                _IsLoading = value;
                OnPropertyChanged();
            }
        }

        private string _LoadingText;
        public string LoadingText
        {
            get { return _LoadingText; }
            set
            {
                if (string.Equals(_LoadingText, value, StringComparison.Ordinal)) return;
                if (string.Equals(_LoadingText, value, StringComparison.Ordinal)) return;
                if (value == _LoadingText) return;
                _LoadingText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// IsLoading is reset in finally, so it goes back to false even when the action throws, and
        /// the exception still reaches the caller. LoadingText is left as it was.
        /// </summary>
        public async Task LoadAction(Func<Task> action, string loadingText, TaskCompletionSource<bool> tcs = null)
        {
            IsLoading = true;
            LoadingText = loadingText;
            try
            {

                // The action runs on a thread-pool thread, so any UI changes inside it must be
                // marshalled to the main thread, as SetListItems does.
                await Task.Run(async () => { await action.Invoke(); });
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// The alert and the sound are separate messages. The sound is sent right after the alert
        /// request and does not wait for the alert to be dismissed.
        /// </summary>
        protected void RequestAlert(string title, string message, string cancelText, string sound)
        {
            MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert()
            {
                Title = title,
                Message = message,
                Cancel = cancelText
            });
            MessagingService.Current.SendMessage("PlaySound", sound);
        }
        /// <summary>
        /// Returns the answer passed to OnCompleted. The task stays pending until the
        /// DisplayQuestion receiver calls it.
        /// </summary>
        public async Task<bool> RequestYesNo(string title, string question)
        {
            var tcs = new TaskCompletionSource<bool>();
            MessagingService.Current.SendMessage("DisplayQuestion", new MessagingServiceQuestion()
            {
                Title = title,
                Question = question,
                Positive = "Yes",
                Negative = "No",
                OnCompleted = (proceed) =>
                {
                    tcs.TrySetResult(proceed);
                }
            });

            return await tcs.Task;
        }


        /// <summary>
        /// Checked in the order Shell, MasterDetailPage, NavigationPage. For a MasterDetailPage,
        /// the Detail page's navigation is used, so pushes land in the detail area.
        /// </summary>
        protected virtual INavigation _Navigation
        {
            get
            {
                if (Application.Current?.MainPage is Shell shell)
                {
                    return shell.Navigation;
                }
                else if (Application.Current?.MainPage is MasterDetailPage mdp)
                {
                    return mdp.Detail.Navigation;
                }
                else if (Application.Current?.MainPage is NavigationPage np)
                {
                    return np.Navigation;
                }
                return null;
            }
        }

        public void RemovePage(Page page)
        {
            _Navigation?.RemovePage(page);
        }

        public void InsertPageBefore(Page page, Page before)
        {
            _Navigation?.InsertPageBefore(page, before);
        }

        /// <summary>
        /// Calls the two-parameter overload explicitly with animation on.
        /// </summary>
        public async Task PushAsync(Page page)
        {
            await PushAsync(page, true);
        }
        public async Task PushAsync(Page page, bool animated = true)
        {
            Analytics.TrackEvent("Pushing Page", new Dictionary<string, string>
            {
                { "Page", page.GetType().Name },
            });
            var tcs = new TaskCompletionSource<bool>();
            // If a navigation is already under way, this call is dropped and tcs is
            // completed with false, so the awaiting caller does not wait.
            if (!navigating)
            {
                navigating = true;
                // The push is queued to the main thread. tcs completes when the push finishes, but
                // navigating stays true for another 100 ms. For example, a second PushAsync 50 ms
                // after the first completes gets false and pushes nothing.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var task = _Navigation?.PushAsync(page, animated);
                    if (task != null)
                    {
                        await task;
                        tcs.TrySetResult(true);
                        await Task.Delay(100)// let everything settle before navigating again if necessary
                            .ContinueWith(t => { navigating = false; });

                    }
                    else
                    {
                        tcs.TrySetResult(false);
                        navigating = false; // something went wrong - let's not get locked up
                    }
                });
            }
            else
            {
                tcs.TrySetResult(false);
            }
            await tcs.Task;
        }
        public async Task<Page> PopAsync()
        {
            return await PopAsync(true);
        }

        /// <summary>
        /// Not guarded by the navigating flag, so a pop can overlap a push or another pop.
        /// </summary>
        public async Task<Page> PopAsync(bool animate=true)
        {
            // The top page is read before popping so the analytics event names the page being
            // removed.
            var topStack = NavigationStack?.LastOrDefault();
            if (topStack != null)
            {
                Analytics.TrackEvent("Popping Page", new Dictionary<string, string>
                {
                    { "Page", topStack.GetType().Name },
                });
            }
            var tcs = new TaskCompletionSource<Page>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                var task = _Navigation?.PopAsync(animate);
                // Resolves to null when no navigation is available, so callers must handle a null
                // page.
                if (task!=null)
                    tcs.TrySetResult(await task);
                else
                    tcs.TrySetResult(null);
            });
            return await tcs.Task;
        }

        //   Pops all but the root Page off the navigation stack.

        public async Task PopToRootAsync()
        {
            await PopToRootAsync(true);
        }
        /// <summary>
        /// Uses the same navigating gate and 100 ms settle time as PushAsync. A call made while a
        /// push is running gets false and pops nothing.
        /// </summary>
        public async Task PopToRootAsync(bool animate=true)
        {
            Analytics.TrackEvent("Popping To Root", null);
            var tcs = new TaskCompletionSource<bool>();
            if (!navigating)
            {
                navigating = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var task = _Navigation?.PopToRootAsync(animate);
                    if (task != null)
                    {
                        await task;
                        tcs.TrySetResult(true);
                        await Task.Delay(100)
                            .ContinueWith(t => { navigating = false; });
                    }
                    else
                    {
                        tcs.TrySetResult(false);
                        navigating = false; // something went wrong - let's not get locked up
                    }
                });
            }
            else
            {
                tcs.TrySetResult(false);
            }
            await tcs.Task;
        }

        //   Pushes page onto the modal stack with animation
        public async Task PushModalAsync(Page page)
        {
            // Runs on the caller's thread, with no analytics or main-thread queuing, unlike the
            // overload that takes an animated flag.
            var task = _Navigation?.PushModalAsync(page);
            if (task != null)
                await task;
        }


        //   Pops a Page off the modal stack
        public async Task<Page> PopModalAsync()
        {
            // ModalStack is read with a null check, so this returns null when the main page yields no
            // navigation.
            if ((_Navigation?.ModalStack?.Count ?? 0) > 0)
            {
                // A null navigation task yields a null page, the same as an empty modal stack.
                var task = _Navigation?.PopModalAsync();
                Page page;
                if (task!=null)
                    page = await task;
                else
                    page = await Task.FromResult<Page>(null);
                return page;
            }
            return null;
        }

        // Pushes page onto the modal stack
        public async Task PushModalAsync(Page page, bool animated)
        {
            // The push is queued to the main thread and not awaited. The method returns after a
            // fixed 10 ms delay, whether or not the modal page is on screen yet.
            Analytics.TrackEvent("Pushing Modal", new Dictionary<string, string>
            {
                { "Page", page.GetType().Name },
            });
            // Bug fix for Xamarin - https://bugzilla.xamarin.com/show_bug.cgi?id=57211
            Device.BeginInvokeOnMainThread(async () =>
            {
                var task = _Navigation?.PushModalAsync(page, animated);
                if (task != null)
                    await task;
            });
            await Task.Delay(10);
        }


        //   Pops a Page off the modal stack
        public async Task<Page> PopModalAsync(bool animated)
        {
            // ModalStack is null when no navigation is available, and the null-conditional then
            // skips the analytics event.
            var topStack = ModalStack?.LastOrDefault();
            if (topStack != null)
            {
                Analytics.TrackEvent("Popping Modal", new Dictionary<string, string>
                    {
                        { "Page", topStack.GetType().Name },
                    });
            }
            // Called directly on the caller's thread, unlike PushModalAsync with an animated flag,
            // which queues to the main thread.
            var task = _Navigation?.PopModalAsync(animated);

            Page page;
            if (task != null)
                page = await task;
            else
                page = await Task.FromResult<Page>(null);
            return page;
        }

        /// <summary>
        /// Removes every MessagingCenter subscription made through AddSubscription. It is virtual
        /// so subclasses can release their own resources too.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (var subscription in _subscriptions)
            {
                MessagingCenter.Unsubscribe<object>(this, subscription);
            }
        }

        /// <summary>
        /// Both stacks are null when no navigation is available, and PopAsync copes with that
        /// by checking the stack for null before LastOrDefault.
        /// </summary>
        public IReadOnlyList<Page> NavigationStack => _Navigation?.NavigationStack;

        /// <summary>
        /// Read fresh from _Navigation on every access, so it follows changes to the app's main
        /// page.
        /// </summary>
        public IReadOnlyList<Page> ModalStack  => _Navigation?.ModalStack;

        /// <summary>
        /// Explicit interface member that exposes the Title property inherited from BaseViewModel.
        /// </summary>
        string IViewModel.Title => Title;
    }


}
