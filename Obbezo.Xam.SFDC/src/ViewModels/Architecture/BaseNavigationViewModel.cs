/*
 * Base for view models that hold a repository and an error handler and need loading state, alerts,
 * questions and page navigation. Alerts and yes/no questions go out as messages for some listener
 * to show, and a question's answer comes back through a callback carried in the message.
 * Navigation calls go to whichever navigation object the current main page exposes. Pushes and
 * pop-to-root share one busy flag, so overlapping requests are dropped. MessagingCenter
 * subscriptions made through AddSubscription are recorded so that Dispose can remove them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FormsToolkit;
using Microsoft.AppCenter.Analytics;
using Obbezo.Xam.SFDC.Core;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Views;
using Xamarin.Forms;
using MvvmHelpers;

namespace Obbezo.Xam.SFDC.ViewModels.Architecture
{
    public class BaseNavigationViewModel<TRepo> : BaseViewModel, INavigation, IDisposable, IViewModel
    {
        #region Repository Functions
        TRepo _LocalRepo;
        protected TRepo LocalRepo
        {
            get => _LocalRepo;
            set
            {
                if (Equals(_LocalRepo, value))
                    return;

                _LocalRepo = value;
                OnPropertyChanged();
            }
        }

        IErrorHandler _ErrorHandler;

        protected IErrorHandler ErrorHandler
        {
            get => _ErrorHandler;
            set
            {
                if (Equals(_ErrorHandler, value))
                    return;

                _ErrorHandler = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Message names subscribed through AddSubscription, which Dispose walks to unsubscribe;
        /// adding the same message twice records it twice.
        /// </summary>
        List<string> _subscriptions = new List<string>();

        public BaseNavigationViewModel(TRepo repo, IErrorHandler errorHandler)
        {
            LocalRepo = repo;
            ErrorHandler = errorHandler;

            // Any BackgroundDataLoadStateChanged message raises a change notification for
            // IsBackgroundLoading so bindings re-read it; the payload is ignored.
            AddSubscription("BackgroundDataLoadStateChanged", (obj) =>
            {
                OnPropertyChanged("IsBackgroundLoading");
            });
        }

        /// <summary>
        /// The message is recorded before subscribing with this instance as subscriber, so each
        /// subscription made here is later removed by Dispose.
        /// </summary>
        protected void AddSubscription(string message, Action<object> action)
        {
            _subscriptions.Add(message);
            MessagingCenter.Subscribe(this, message, action);
        }

        bool _IsLoading;
        public bool IsLoading
        {
            get { return _IsLoading; }
            set
            {
                if (_IsLoading == value)
                    return;

                if (value != _IsLoading)
                {
                    _IsLoading = value;
                    OnPropertyChanged();
                }
            }
        }




        string _LoadingText;
        public string LoadingText
        {
            get { return _LoadingText; }
            set
            {
                if (string.Equals(_LoadingText, value, StringComparison.Ordinal))
                    return;

                if (value != _LoadingText)
                {
                    _LoadingText = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Sets the loading state, then runs the action on a thread-pool thread and waits for it.
        /// The finally block clears IsLoading even when the action throws, the exception still
        /// reaches the caller, and LoadingText keeps its last value.
        /// </summary>
        public async Task LoadAction(Func<Task> action, string loadingText, TaskCompletionSource<bool> tcs = null)
        {
            IsLoading = true;
            LoadingText = loadingText;

            try
            {
                await Task.Run(async () =>
                {
                    await action();
                });
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Sends two separate messages, the alert details and then the sound name, which is sent
        /// even when it is null.
        /// </summary>
        protected void RequestAlert(string title, string message, string cancelText = "OK", string sound = null)
        {
            MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert { Title = title, Message = message, Cancel = cancelText });
            MessagingService.Current.SendMessage("PlaySound", sound);
        }

        /// <summary>
        /// The returned task finishes only when the handler of DisplayQuestion calls OnCompleted;
        /// TrySetResult keeps the first answer and ignores any later one.
        /// </summary>
        public async Task<bool> RequestYesNo(string title, string question)
        {
            var tcs = new TaskCompletionSource<bool>();
            MessagingService.Current.SendMessage("DisplayQuestion", new MessagingServiceQuestion { Title = title, Question = question, Positive = "Yes", Negative = "No", OnCompleted = (proceed) => { tcs.TrySetResult(proceed); } });
            return await tcs.Task;
        }
        #region Navigation
        /// <summary>
        /// Tried in order: a Shell main page, the Detail of a MasterDetailPage, then a
        /// NavigationPage. It yields null when Application.Current is null or the main page is none
        /// of these, and subclasses may override it.
        /// </summary>
        protected virtual INavigation _Navigation => (Application.Current?.MainPage as Shell)?.Navigation
                                                 ?? (Application.Current?.MainPage as MasterDetailPage)?.Detail.Navigation
                                                 ?? (Application.Current?.MainPage as NavigationPage)?.Navigation;

        public void RemovePage(Page page) => _Navigation?.RemovePage(page);

        public void InsertPageBefore(Page page, Page before) => _Navigation?.InsertPageBefore(page, before);

        public async Task PushAsync(Page page)
        {
            await PushAsync(page, true);
        }

        /// <summary>
        /// Busy flag shared by PushAsync and PopToRootAsync; while it is set, a new push or
        /// pop-to-root is dropped. PopAsync and the modal methods ignore it.
        /// </summary>
        bool navigating = false;
        /// <summary>
        /// Queues the push on the main thread and awaits a completion source set when the push
        /// finishes, or set at once when navigation is busy. Example: two quick taps both call
        /// this, and the second sees navigating true and returns without pushing.
        /// </summary>
        public async Task PushAsync(Page page, bool animated = true)
        {
            Analytics.TrackEvent("Pushing Page", new Dictionary<string, string> { { "Page", page.GetType().Name } });
           

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            if (!navigating)
            {
                navigating = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    System.Threading.Tasks.Task op = _Navigation?.PushAsync(page, animated);

                    if (op != null)
                    {
                        await op;
                        tcs.TrySetResult(true);

                        // The flag stays set for 100 ms after the push completes, so a push or
                        // pop-to-root requested in that window is dropped as well.
                        await Task.Delay(100).ContinueWith((t) => navigating = false);
                    }
                    else
                    {
                        tcs.TrySetResult(false);
                        navigating = false;
                    }
                });
            }
            else
                tcs.TrySetResult(false);
            // The true or false outcome is not passed back, so callers cannot tell whether the
            // page was pushed.
            await tcs.Task;
        }

        public async Task<Page> PopAsync()
        {
            return await PopAsync(true);
        }

        public async Task<Page> PopAsync(bool animate = true)
        {
            // The top page is read before popping only to name it in the analytics event; an empty
            // or missing stack skips the event.
            var p = NavigationStack?.LastOrDefault();
            if (p != null)
            {
                Analytics.TrackEvent("Popping Page", new Dictionary<string, string> { { "Page", p.GetType().Name } });
               
            }

            TaskCompletionSource<Page> tcs = new TaskCompletionSource<Page>();

            // The pop runs on the main thread, and the result is the popped page, or null when no
            // navigation object exists.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var pop = _Navigation?.PopAsync(animate);
                if (pop != null)
                    tcs.TrySetResult(await pop);
                else
                    tcs.TrySetResult(null);
            });

            return await tcs.Task;
        }

        public async Task PopToRootAsync()
        {
            await PopToRootAsync(true);
        }

        /// <summary>
        /// Uses the same busy flag and the same 100 ms hold as PushAsync.
        /// </summary>
        public async Task PopToRootAsync(bool animate = true)
        {
            Analytics.TrackEvent("Popping To Root");

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            if (!navigating)
            {
                navigating = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var op = _Navigation?.PopToRootAsync(animate);
                    if (op != null)
                    {
                        await op;
                        tcs.TrySetResult(true);

                        await Task.Delay(100).ContinueWith((t) => navigating = false);
                    }
                    else
                    {
                        tcs.TrySetResult(false);
                        navigating = false;
                    }
                });
            }
            else
                tcs.TrySetResult(false);
            await tcs.Task;
        }

        /// <summary>
        /// Pushes on the calling thread with animation and logs no analytics event, unlike the
        /// overload that takes an animated flag.
        /// </summary>
        public async Task PushModalAsync(Page page)
        {
            Task op = _Navigation?.PushModalAsync(page, true);
            if (op != null)
                await op;
        }

        public async Task<Page> PopModalAsync()
        {
            // With an empty or missing modal stack nothing is popped and null is returned.
            if (_Navigation?.ModalStack?.Count > 0)
            {
                var x = _Navigation?.PopModalAsync(true);
                return x != null ? await x : await Task.FromResult<Page>(null);

            }
            return null;
        }

        /// <summary>
        /// The push is only queued on the main thread; this method returns after a fixed 10 ms
        /// delay and does not wait for the push to finish.
        /// </summary>
        public async Task PushModalAsync(Page page, bool animated)
        {
            Analytics.TrackEvent("Pushing Modal", new Dictionary<string, string> { { "Page", page.GetType().Name } });

            Device.BeginInvokeOnMainThread(async () =>
            {
                Task op = _Navigation?.PushModalAsync(page, animated);
                if (op != null)
                    await op;
            });


            await Task.Delay(10);
        }

        /// <summary>
        /// Pops on the calling thread without the empty-stack check of the parameterless overload,
        /// and logs the event only when a modal page is on top.
        /// </summary>
        public async Task<Page> PopModalAsync(bool animated)
        {
            var p = ModalStack?.LastOrDefault();
            if (p != null)
            {
                Analytics.TrackEvent("Popping Modal", new Dictionary<string, string> { { "Page", p.GetType().Name } });
                
            }

            var x = _Navigation?.PopModalAsync(animated);
            return x != null ? await x : await Task.FromResult<Page>(null);
        }
        #endregion

        /// <summary>
        /// The object type argument matches the sender type inferred from the Action&lt;object&gt;
        /// callbacks in AddSubscription. The list itself is left as it is.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (var sub in _subscriptions)
            {
                MessagingCenter.Unsubscribe<object>(this, sub);
            }
        }

        /// <summary>
        /// Both stacks are null when no navigation object is found.
        /// </summary>
        public IReadOnlyList<Page> NavigationStack => _Navigation?.NavigationStack;

        public IReadOnlyList<Page> ModalStack => _Navigation?.ModalStack;

        string _title;
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                OnPropertyChanged();
            }
        }

    }
}
