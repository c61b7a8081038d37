// Stand-in for the Toasts.Forms.Plugin package (not served here): titled notifications the app
// shows for a while. The app resolves IToastNotificator through Xamarin.Forms' DependencyService,
// so the platform registers it: DependencyService.Register<IToastNotificator, ToastNotificatorImplementation>().
//
// Presenter hook, for whatever shows the notifications (the console platform, a test):
// * Each Notify call becomes a ToastNotification (Type, Title, Description, Duration). It is added
//   to ToastNotificatorImplementation.Pending (oldest first) and ToastNotificatorImplementation.Shown
//   is raised with it.
// * It closes when the presenter calls Tap() (Notify's task gives true) or Dismiss() (false), or by
//   itself once Duration has passed (false). It then leaves Pending and Closed is raised with it.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public interface IToastNotificator
    {
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration);
    }

    public enum ToastNotificationType
    {
        Success,
        Warning,
    }

    public class ToastNotificatorImplementation : IToastNotificator
    {
        private static readonly List<ToastNotification> _pending = new List<ToastNotification>();

        /// <summary>Notifications shown and not yet closed, oldest first.</summary>
        public static IReadOnlyList<ToastNotification> Pending
        {
            get { lock (_pending) return _pending.ToArray(); }
        }

        public static event Action<ToastNotification> Shown;
        public static event Action<ToastNotification> Closed;

        public Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration)
        {
            var notification = new ToastNotification(type, title, description, duration);
            lock (_pending) _pending.Add(notification);
            Shown?.Invoke(notification);
            Task.Delay(duration).ContinueWith(t => notification.Dismiss());
            return notification.Result;
        }

        internal static void Remove(ToastNotification notification)
        {
            lock (_pending) _pending.Remove(notification);
            Closed?.Invoke(notification);
        }
    }

    /// <summary>One notification on show; see the top of this file.</summary>
    public sealed class ToastNotification
    {
        private readonly TaskCompletionSource<bool> _result = new TaskCompletionSource<bool>();
        private int _closed;

        internal ToastNotification(ToastNotificationType type, string title, string description, TimeSpan duration)
        {
            Type = type;
            Title = title;
            Description = description;
            Duration = duration;
        }

        public ToastNotificationType Type { get; }
        public string Title { get; }
        public string Description { get; }
        public TimeSpan Duration { get; }

        internal Task<bool> Result => _result.Task;

        public void Tap() => Close(true);

        public void Dismiss() => Close(false);

        private void Close(bool tapped)
        {
            if (Interlocked.Exchange(ref _closed, 1) != 0)
                return;
            ToastNotificatorImplementation.Remove(this);
            _result.TrySetResult(tapped);
        }
    }
}
