// Console platform (stand-in for the phone's platform): the dialogs on screen — alerts, action
// sheets and prompts from Page.DisplayAlert / DisplayActionSheet / DisplayPromptAsync and from the
// dialog stand-ins — answered with the `answer` command; and short notices such as toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsolePlatform
{
    public class Dialog
    {
        public string Title { get; set; }
        public string Message { get; set; }
        /// <summary>The buttons in the order shown; the answer is one of them.</summary>
        public List<string> Buttons { get; set; } = new List<string>();
        /// <summary>A prompt takes a typed value: any answer that is not one of its buttons.</summary>
        public bool IsPrompt { get; set; }
        public string Value { get; set; }
        public string Placeholder { get; set; }
        /// <summary>The button pressed (or null when a prompt's value is given) and the typed value.</summary>
        public Action<string, string> Complete { get; set; }
    }

    public static class Dialogs
    {
        private static readonly List<Dialog> _open = new List<Dialog>();
        private static readonly List<string> _notices = new List<string>();

        public static Dialog Top { get { lock (_open) return _open.LastOrDefault(); } }

        public static void Show(Dialog dialog)
        {
            lock (_open) _open.Add(dialog);
        }

        public static void Close(Dialog dialog)
        {
            lock (_open) _open.Remove(dialog);
        }

        /// <summary>A line shown once above the next screen: a toast, a launched URI, a dialled number.</summary>
        public static void Notice(string text)
        {
            lock (_notices) _notices.Add(text);
        }

        internal static List<string> TakeNotices()
        {
            lock (_notices)
            {
                var list = _notices.ToList();
                _notices.Clear();
                return list;
            }
        }

        /// <summary>Answers the top dialog; false when the text fits none of its buttons.</summary>
        public static bool Answer(string text)
        {
            var dialog = Top;
            if (dialog == null) return false;
            var button = dialog.Buttons.FirstOrDefault(b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase));
            if (button == null && !dialog.IsPrompt) return false;
            Close(dialog);
            if (button != null) dialog.Complete(button, dialog.Value);
            else dialog.Complete(null, text);
            return true;
        }

        /// <summary>Page.DisplayAlert, DisplayActionSheet and DisplayPromptAsync reach the platform as messages.</summary>
        internal static void SubscribePageDialogs(object owner)
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(owner, Page.AlertSignalName, (page, args) =>
            {
                var buttons = new List<string>();
                if (args.Accept != null) buttons.Add(args.Accept);
                if (args.Cancel != null) buttons.Add(args.Cancel);
                Show(new Dialog
                {
                    Title = args.Title, Message = args.Message, Buttons = buttons,
                    Complete = (b, v) => args.SetResult(b != null && b == args.Accept),
                });
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(owner, Page.ActionSheetSignalName, (page, args) =>
            {
                var buttons = (args.Buttons ?? Enumerable.Empty<string>()).ToList();
                if (args.Destruction != null) buttons.Add(args.Destruction);
                if (args.Cancel != null) buttons.Add(args.Cancel);
                Show(new Dialog { Title = args.Title, Buttons = buttons, Complete = (b, v) => args.SetResult(b) });
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(owner, Page.PromptSignalName, (page, args) =>
            {
                Show(new Dialog
                {
                    Title = args.Title, Message = args.Message, IsPrompt = true, Value = args.InitialValue,
                    Placeholder = args.Placeholder, Buttons = new List<string> { args.Accept, args.Cancel }.Where(b => b != null).ToList(),
                    Complete = (b, v) => args.SetResult(b == args.Cancel && b != null ? null : v),
                });
            });
        }
    }
}
