// Stand-in for the FormsToolkit package (not served here): the message hub the apps send their
// alerts, questions, choices and app events through. Only the members the code calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FormsToolkit
{
    public interface IMessagingService
    {
        void Subscribe(string message, Action<IMessagingService> callback);
        void Subscribe<T>(string message, Action<IMessagingService, T> callback);
        void Unsubscribe(string message);
        void Unsubscribe<T>(string message);
        void SendMessage(string message);
        void SendMessage<T>(string message, T args);
    }

    /// <summary>Delivers each message to every subscriber of its name whose argument type fits.</summary>
    public class MessagingService : IMessagingService
    {
        public static IMessagingService Current { get; } = new MessagingService();

        private readonly Dictionary<string, List<(Type ArgType, Action<IMessagingService, object> Callback)>> _subscribers =
            new Dictionary<string, List<(Type, Action<IMessagingService, object>)>>();

        public void Subscribe(string message, Action<IMessagingService> callback) =>
            Add(message, null, (s, a) => callback(s));

        public void Subscribe<T>(string message, Action<IMessagingService, T> callback) =>
            Add(message, typeof(T), (s, a) => callback(s, (T)a));

        public void Unsubscribe(string message)
        {
            lock (_subscribers) _subscribers.Remove(message);
        }

        /// <summary>Removes the subscriptions to the message that take an argument of type T.</summary>
        public void Unsubscribe<T>(string message)
        {
            lock (_subscribers)
                if (_subscribers.TryGetValue(message, out var list))
                    list.RemoveAll(s => s.ArgType == typeof(T));
        }

        public void SendMessage(string message) => Send(message, null, false);

        public void SendMessage<T>(string message, T args) => Send(message, args, true);

        private void Add(string message, Type argType, Action<IMessagingService, object> callback)
        {
            lock (_subscribers)
            {
                if (!_subscribers.TryGetValue(message, out var list))
                    _subscribers[message] = list = new List<(Type, Action<IMessagingService, object>)>();
                list.Add((argType, callback));
            }
        }

        private void Send(string message, object args, bool hasArgs)
        {
            List<(Type ArgType, Action<IMessagingService, object> Callback)> targets;
            lock (_subscribers)
            {
                if (!_subscribers.TryGetValue(message, out var list)) return;
                targets = list.ToList();
            }
            foreach (var target in targets)
            {
                // Here a subscriber of a base type or interface also gets derived arguments,
                // unlike Xamarin.Forms' MessagingCenter, which the toolkit builds on and which
                // matches the argument type exactly.
                if (target.ArgType == null ? !hasArgs : (hasArgs && (args == null ? !target.ArgType.IsValueType : target.ArgType.IsInstanceOfType(args))))
                    target.Callback(this, args);
            }
        }
    }

    public class MessagingServiceAlert
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Cancel { get; set; }
        public Action OnCompleted { get; set; }
    }

    public class MessagingServiceQuestion
    {
        public string Title { get; set; }
        public string Question { get; set; }
        public string Positive { get; set; }
        public string Negative { get; set; }
        public Action<bool> OnCompleted { get; set; }
    }

    public class MessagingServiceChoice
    {
        public string Title { get; set; }
        public string[] Items { get; set; }
        public string Cancel { get; set; }
        public Action<string> OnCompleted { get; set; }
    }
}
