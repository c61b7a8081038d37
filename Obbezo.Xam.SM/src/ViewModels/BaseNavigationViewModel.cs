/*
 * Base view model that holds a repository and an error handler, and keeps a record of its
 * MessagingCenter subscriptions so Dispose can remove them. It raises a loading flag around
 * background work, and sends alert and yes/no requests as MessagingService messages. It implements
 * INavigation by forwarding each call to the navigation of the application's current main page,
 * and does nothing when none can be found. Most navigation calls are queued onto the main thread
 * and awaited through a TaskCompletionSource. PushAsync and PopToRootAsync share one busy flag, so
 * a second call made while one is running finishes at once without navigating.
 */
using FormsToolkit;
using MvvmHelpers;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class BaseNavigationViewModel<TRepo>
        : BaseViewModel, INavigation, IDisposable, Models.Objects.Interfaces.IViewModel
    {

        /// <summary>
        /// Explicit implementation that exposes the Title inherited from BaseViewModel through the
        /// IViewModel interface.
        /// </summary>
        string Models.Objects.Interfaces.IViewModel.Title => Title;

        #region -- Public Properties --

        private TRepo _LocalRepo = default(TRepo);
        protected TRepo LocalRepo
        {
            get { return _LocalRepo; }
            set
            {
                if (Equals(_LocalRepo, value))
                    return;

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
                if (Equals(_ErrorHandler, value))
                    return;

                _ErrorHandler = value;
                OnPropertyChanged();
            }
        }
        #endregion
        /// <summary>
        /// Message names registered through AddSubscription, kept so Dispose can unsubscribe them;
        /// a name added twice appears twice and is unsubscribed twice.
        /// </summary>
        private List<string> _subscriptions = new List<string>();

        public BaseNavigationViewModel(TRepo repo, IErrorHandler errorHandler)
        {
            LocalRepo = repo;
            ErrorHandler = errorHandler;

            // Whatever is bound to IsBackgroundLoading re-reads it each time this message arrives,
            // from any sender.
            AddSubscription("BackgroundDataLoadStateChanged", sender =>
            {
                OnPropertyChanged("IsBackgroundLoading");
            });
        }

        /// <summary>
        /// Subscribing with this as subscriber lets Dispose remove the registration by message name
        /// alone; subscriptions made directly on MessagingCenter are not in the list and survive
        /// Dispose.
        /// </summary>
        protected void AddSubscription(string message, Action<object> action)
        {
            _subscriptions.Add(message);
            MessagingCenter.Subscribe(this, message, action);
        }

        #region Loading
        private bool _IsLoading = false;

        private string _LoadingText;
        /// <summary>
        /// Raises a change notification only when the value actually changes.
        /// </summary>
        public bool IsLoading
        {
            get { return _IsLoading;  }

            set
            {
                if (_IsLoading == value)
                    return;

                else if (value != _IsLoading)
                {
                    _IsLoading = value;
                    OnPropertyChanged();
                }
            }
        }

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
        /// Sets the flag and text, runs the action, and clears IsLoading in finally, so a throwing
        /// action still clears it while its exception reaches the caller; LoadingText keeps its
        /// last value afterwards.
        /// </summary>
        public async Task LoadAction(Func<Task> action, string loadingText, TaskCompletionSource<bool> tcs = null)
        {
            IsLoading = true;

            LoadingText = loadingText;

            try
            {
                // Task.Run starts the action on a thread-pool thread, so UI work inside it must be
                // marshalled back to the main thread, as the navigation methods below do.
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
        #endregion

        #region Alerts
        /// <summary>
        /// Sends two independent messages, the alert and then the sound name, without waiting for
        /// the alert to be dismissed; what appears depends on the listeners.
        /// </summary>
        protected void RequestAlert(string title, string message, string cancelText, string sound)
        {
            MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert() { Title = title, Message = message, Cancel = cancelText });
            MessagingService.Current.SendMessage("PlaySound", sound);
        }

        /// <summary>
        /// The answer arrives through OnCompleted, and TrySetResult ignores any later callback; if
        /// no listener ever calls OnCompleted, the await never finishes.
        /// </summary>
        public async Task<bool> RequestYesNo(string title, string question)
        {
            var tcs = new TaskCompletionSource<bool>();
            MessagingService.Current.SendMessage("DisplayQuestion", new MessagingServiceQuestion() { Title = title, Question = question, Positive = "Yes", Negative = "No", OnCompleted = (proceed) => tcs.TrySetResult(proceed) });

            return await tcs.Task;
        }
        #endregion

        #region Navigation
        /// <summary>
        /// Resolved again on every access, so it follows changes to MainPage. Order: Shell, then a
        /// MasterDetailPage's Detail page, then a NavigationPage; any other main page, or no
        /// application, gives null.
        /// </summary>
        protected virtual INavigation _Navigation
               => Application.Current?.MainPage is Shell shell ? shell.Navigation
                   : Application.Current?.MainPage is MasterDetailPage masterDetailPage ? masterDetailPage.Detail.Navigation
                   : Application.Current?.MainPage is NavigationPage ? Application.Current.MainPage.Navigation
                   : null;

        /// <summary>
        /// Checks the stack first, so a page that is not on it is ignored.
        /// </summary>
        public void RemovePage(Page page)
        {
            if (_Navigation?.NavigationStack?.Contains(page) == true)
                _Navigation?.RemovePage(page);
        }

        public void InsertPageBefore(Page page, Page before)
        {
            _Navigation?.InsertPageBefore(page, before);
        }

        /// <summary>
        /// Busy flag shared by PushAsync and PopToRootAsync only; pops and modal calls do not check
        /// it.
        /// </summary>
        private bool navigating = false;

        public async Task PushAsync(Page page)
        {
            await PushAsync(page, true);
        }

        /// <summary>
        /// The event is tracked before the busy check, so skipped pushes are counted too, and a
        /// null page throws here. The TaskCompletionSource result (true pushed, false skipped) is
        /// not returned, because the method returns a plain Task.
        /// </summary>
        public async Task PushAsync(Page page, bool animated = true)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Pushing Page", new Dictionary<string, string> { { "Page", page.GetType().Name } });
            var tcs = new TaskCompletionSource<bool>();

            if (!navigating)
            {
                navigating = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Task pushTask = _Navigation?.PushAsync(page, animated);
                    if (pushTask != null)
                    {
                        await pushTask;
                        tcs.TrySetResult(true);

                        // The flag clears 100 ms after the push completes, so taps arriving within
                        // that window are also dropped.
                        await Task.Delay(100).ContinueWith((t) => {
                            navigating = false;
                        });
                    }
                    else
                    {
                        // No navigation was found, so the flag is released at once rather than
                        // after the delay.
                        tcs.TrySetResult(false);
                        navigating = false;
                    }
                });

            }
            else
                tcs.TrySetResult(false);

            await tcs.Task;
        }

        public async Task<Page> PopAsync()
        {
            return await PopAsync(true);
        }

        /// <summary>
        /// Not guarded by the busy flag. Returns the page popped, or null when no navigation is
        /// found.
        /// </summary>
        public async Task<Page> PopAsync(bool animate = true)
        {
            // NavigationStack is null when there is no navigation, and no page is tracked then.
            Page lastPage = NavigationStack?.LastOrDefault();
            if (lastPage != null)
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Popping Page", new Dictionary<string, string> { { "Page", lastPage.GetType().Name } });

            var tcs = new TaskCompletionSource<Page>();

            Device.BeginInvokeOnMainThread(async () =>
            {
                Task<Page> popTask = _Navigation?.PopAsync(animate);
                if (popTask != null)
                {
                    tcs.TrySetResult(await popTask);
                }
                else
                {
                    tcs.TrySetResult(null);
                }
            });

            return await tcs.Task;
        }

        public async Task PopToRootAsync()
        {
            await PopToRootAsync(true);
        }

        /// <summary>
        /// Same guard pattern as PushAsync: skipped when busy, and the flag is released 100 ms
        /// after the pop finishes.
        /// </summary>
        public async Task PopToRootAsync(bool animate = true)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Popping To Root");
            var tcs = new TaskCompletionSource<bool>();

            if (!navigating)
            {
                navigating = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Task popTask = _Navigation?.PopToRootAsync(animate);
                    if (popTask != null)
                    {
                        await popTask;
                        tcs.TrySetResult(true);
						
                        await Task.Delay(100).ContinueWith((t) => {
                            navigating = false;
                        });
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

        public async Task PushModalAsync(Page page)
        {
            Task pushTask = _Navigation?.PushModalAsync(page, true);
            if (pushTask != null)
                await pushTask;
        }

        public async Task<Page> PopModalAsync()
        {
            // Returns null when no navigation is available. An empty modal stack returns null
            // without popping.
            if (_Navigation?.ModalStack?.Count > 0)
            {
                Task<Page> popTask = _Navigation?.PopModalAsync(true);
                if (popTask != null)
                    return await popTask;
                else
                    return await Task.FromResult<Page>(null);
            }
            else
                return null;
        }

        /// <summary>
        /// Queues the push on the main thread without awaiting it and returns after 10 ms, so the
        /// modal may still be animating then. Exceptions from the push do not reach the caller. The
        /// one-argument overload awaits directly and tracks no event.
        /// </summary>
        public async Task PushModalAsync(Page page, bool animated)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Pushing Modal", new Dictionary<string, string> { { "Page", page.GetType().Name } });
            Device.BeginInvokeOnMainThread(async () =>
            {
                Task pushTask = _Navigation?.PushModalAsync(page, animated);
                if (pushTask != null)
                    await pushTask;
            });

            await Task.Delay(10);
        }

        /// <summary>
        /// Unlike the parameterless overload, this does not check that the modal stack is non-empty
        /// before popping.
        /// </summary>
        public async Task<Page> PopModalAsync(bool animated)
        {
            // ModalStack is null when there is no navigation, and no page is tracked then.
            Page lastPage = ModalStack?.LastOrDefault();
            if (lastPage != null)
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Popping Modal", new Dictionary<string, string> { { "Page", lastPage.GetType().Name } });

            Task<Page> popTask = _Navigation?.PopModalAsync(animated);
            if (popTask != null)
                return await popTask;
            else
                return await Task.FromResult<Page>(null);
        }

        #endregion
        /// <summary>
        /// Unsubscribe&lt;object&gt; matches the object sender type inferred by Subscribe in
        /// AddSubscription. The list is not cleared, so a second Dispose repeats the calls.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (string message in _subscriptions)
                MessagingCenter.Unsubscribe<object>(this, message);
        }

        #region -- INavigation Interface members --
        /// <summary>
        /// Both stacks return null, not an empty list, when no navigation is found.
        /// </summary>
        public IReadOnlyList<Page> NavigationStack
        {
            get { return _Navigation?.NavigationStack; }
        }
        public IReadOnlyList<Page> ModalStack
        {
            get { return _Navigation?.ModalStack; }
        }

        #endregion
    }
}
