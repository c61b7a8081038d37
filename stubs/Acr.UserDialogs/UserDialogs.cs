// Stand-in for the Acr.UserDialogs package (not served here): the alerts, confirms, prompts, date
// prompts, action sheets and toasts the apps raise through UserDialogs.Instance. Only the members
// the code calls, plus the presenter hook below.
//
// Presenter hook, for whatever shows the dialogs (the console platform, a test):
// * Every call on UserDialogs.Instance becomes a PendingDialog. It is added to UserDialogs.Pending
//   (oldest first) and UserDialogs.Shown is raised with it. Kind says which dialog it is; Title,
//   Message, OkText, CancelText (null: the dialog cannot be cancelled), DestructiveText, Buttons,
//   Placeholder, InputType, SelectedDate, Duration and BackgroundColor carry what it shows.
// * The presenter answers with dialog.Answer(ok, text, date). The dialog leaves Pending,
//   UserDialogs.Closed is raised, and the caller's callback or task gets, by Kind:
//     Alert        - nothing (any answer closes it)
//     Confirm      - ok
//     Prompt       - PromptResult(ok, text ?? "")
//     DatePrompt   - DatePromptResult(ok, date ?? SelectedDate)
//     ActionSheet  - text (the chosen button, or DestructiveText) when ok, else CancelText
//     Toast        - nothing (any answer dismisses it)
//   Only the first answer counts. Callbacks and awaiting code run on the answering thread, so
//   answer from the UI thread.
// * A toast also closes by itself once its Duration has passed. Disposing what Alert, Prompt or
//   Toast return, or cancelling the token given to an async call, answers the dialog with ok = false.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);
        Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);
        IDisposable Prompt(PromptConfig config);
        Task<DatePromptResult> DatePromptAsync(DatePromptConfig config, CancellationToken? cancelToken = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        IDisposable Toast(ToastConfig config);
    }

    /// <summary>Entry point of the dialogs, and the list a presenter reads and answers.</summary>
    public static class UserDialogs
    {
        private static readonly List<PendingDialog> _pending = new List<PendingDialog>();

        public static IUserDialogs Instance { get; } = new QueuedUserDialogs();

        /// <summary>Dialogs shown and not yet answered, oldest first.</summary>
        public static IReadOnlyList<PendingDialog> Pending
        {
            get { lock (_pending) return _pending.ToArray(); }
        }

        /// <summary>Raised when a dialog is added to Pending.</summary>
        public static event Action<PendingDialog> Shown;

        /// <summary>Raised when a dialog has been answered and left Pending.</summary>
        public static event Action<PendingDialog> Closed;

        internal static PendingDialog Show(PendingDialog dialog, CancellationToken? cancelToken = null)
        {
            lock (_pending) _pending.Add(dialog);
            Shown?.Invoke(dialog);
            cancelToken?.Register(() => dialog.Answer(false));
            return dialog;
        }

        internal static void Remove(PendingDialog dialog)
        {
            lock (_pending) _pending.Remove(dialog);
            Closed?.Invoke(dialog);
        }
    }

    public enum DialogKind { Alert, Confirm, Prompt, DatePrompt, ActionSheet, Toast }

    /// <summary>One dialog waiting for its answer; see the top of this file.</summary>
    public sealed class PendingDialog : IDisposable
    {
        private readonly Action<bool, string, DateTime?> _onAnswer;
        private int _answered;

        internal PendingDialog(DialogKind kind, Action<bool, string, DateTime?> onAnswer)
        {
            Kind = kind;
            _onAnswer = onAnswer;
        }

        public DialogKind Kind { get; }
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        public string OkText { get; internal set; }
        public string CancelText { get; internal set; }
        public string DestructiveText { get; internal set; }
        public IReadOnlyList<string> Buttons { get; internal set; } = new string[0];
        public string Placeholder { get; internal set; }
        public InputType InputType { get; internal set; }
        public DateTime? SelectedDate { get; internal set; }
        public TimeSpan? Duration { get; internal set; }
        public Color? BackgroundColor { get; internal set; }

        public bool IsAnswered => Volatile.Read(ref _answered) != 0;

        public void Answer(bool ok, string text = null, DateTime? date = null)
        {
            if (Interlocked.Exchange(ref _answered, 1) != 0)
                return;
            UserDialogs.Remove(this);
            _onAnswer(ok, text, date);
        }

        public void Dispose() => Answer(false);
    }

    internal class QueuedUserDialogs : IUserDialogs
    {
        private const string DefaultOk = "Ok";
        private const string DefaultCancel = "Cancel";

        public IDisposable Alert(string message, string title = null, string okText = null) =>
            UserDialogs.Show(new PendingDialog(DialogKind.Alert, (ok, text, date) => { })
            {
                Message = message,
                Title = title,
                OkText = okText ?? DefaultOk
            });

        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            var tcs = new TaskCompletionSource<bool>();
            UserDialogs.Show(new PendingDialog(DialogKind.Alert, (ok, text, date) => tcs.TrySetResult(true))
            {
                Message = config.Message,
                Title = config.Title,
                OkText = config.OkText ?? DefaultOk
            }, cancelToken);
            return tcs.Task;
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            var tcs = new TaskCompletionSource<bool>();
            UserDialogs.Show(new PendingDialog(DialogKind.Confirm, (ok, text, date) =>
            {
                config.OnConfirm?.Invoke(ok);
                tcs.TrySetResult(ok);
            })
            {
                Message = config.Message,
                Title = config.Title,
                OkText = config.OkText ?? DefaultOk,
                CancelText = config.CancelText ?? DefaultCancel
            }, cancelToken);
            return tcs.Task;
        }

        public IDisposable Prompt(PromptConfig config) =>
            UserDialogs.Show(new PendingDialog(DialogKind.Prompt, (ok, text, date) =>
                config.OnAction?.Invoke(new PromptResult(ok, text ?? "")))
            {
                Message = config.Message,
                OkText = config.OkText ?? DefaultOk,
                CancelText = config.IsCancellable ? config.CancelText ?? DefaultCancel : null,
                Placeholder = config.Placeholder,
                InputType = config.InputType
            });

        public Task<DatePromptResult> DatePromptAsync(DatePromptConfig config, CancellationToken? cancelToken = null)
        {
            var tcs = new TaskCompletionSource<DatePromptResult>();
            // A date picker opens on the given date, or on today when none is given.
            var shown = config.SelectedDate ?? DateTime.Today;
            UserDialogs.Show(new PendingDialog(DialogKind.DatePrompt, (ok, text, date) =>
                tcs.TrySetResult(new DatePromptResult(ok, date ?? shown)))
            {
                Title = config.Title,
                OkText = DefaultOk,
                CancelText = DefaultCancel,
                SelectedDate = shown
            }, cancelToken);
            return tcs.Task;
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var tcs = new TaskCompletionSource<string>();
            UserDialogs.Show(new PendingDialog(DialogKind.ActionSheet, (ok, text, date) =>
                tcs.TrySetResult(ok ? text : cancel))
            {
                Title = title,
                CancelText = cancel,
                DestructiveText = destructive,
                Buttons = (buttons ?? new string[0]).ToArray()
            }, cancelToken);
            return tcs.Task;
        }

        public IDisposable Toast(ToastConfig config)
        {
            var dialog = UserDialogs.Show(new PendingDialog(DialogKind.Toast, (ok, text, date) => { })
            {
                Message = config.Message,
                Duration = config.Duration,
                BackgroundColor = config.BackgroundColor
            });
            Task.Delay(config.Duration).ContinueWith(t => dialog.Answer(false));
            return dialog;
        }
    }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public Action<bool> OnConfirm { get; set; }
    }

    public class PromptConfig
    {
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public bool IsCancellable { get; set; } = true;
        public string Placeholder { get; set; }
        public InputType InputType { get; set; }
        public Action<PromptResult> OnAction { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string value)
        {
            Ok = ok;
            Value = value;
        }

        public bool Ok { get; }
        public string Value { get; }
    }

    public class DatePromptConfig
    {
        public string Title { get; set; }
        public DateTime? SelectedDate { get; set; }
        public iOSPickerStyle iOSPickerStyle { get; set; }
    }

    public class DatePromptResult
    {
        public DatePromptResult(bool ok, DateTime selectedDate)
        {
            Ok = ok;
            SelectedDate = selectedDate;
        }

        public bool Ok { get; }
        public DateTime SelectedDate { get; }
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
        public Color? BackgroundColor { get; set; }
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);
    }

    /// <summary>Same members in the same order as the apps' own InputType enums, which mirror it.</summary>
    public enum InputType
    {
        Default,
        Email,
        Name,
        Number,
        DecimalNumber,
        Password,
        NumericPassword,
        Phone,
        Url,
    }

    public enum iOSPickerStyle
    {
        Inline,
    }
}
