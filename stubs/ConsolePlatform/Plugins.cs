// Console platform (stand-in for the phone's platform): joins the stand-ins of the dialog, toast,
// popup and device packages to the console — their dialogs show on screen and are answered there,
// the scanner, camera, gallery and file picker take what the user types, a signature pad takes a
// typed signature as a stroke.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.FilePicker;
using Plugin.Media;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using SignaturePad.Forms;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace ConsolePlatform
{
    internal static class Plugins
    {
        private static readonly Dictionary<PendingDialog, Dialog> _shown = new Dictionary<PendingDialog, Dialog>();

        public static void Init()
        {
            DependencyService.Register<IToastNotificator, ToastNotificatorImplementation>();
            UserDialogs.Shown += ShowUserDialog;
            UserDialogs.Closed += pending =>
            {
                lock (_shown)
                    if (_shown.TryGetValue(pending, out var dialog)) { _shown.Remove(pending); Dialogs.Close(dialog); }
            };
            // A toast is printed once as a notice, and that is all of its showing: it closes at once
            // rather than keep the app's work waiting for its time to pass.
            ToastNotificatorImplementation.Shown += toast =>
            {
                Dialogs.Notice(string.Join(": ", new[] { toast.Title, toast.Description }.Where(t => !string.IsNullOrEmpty(t))));
                toast.Dismiss();
            };
            Screen.Overlays.Add(() => PopupNavigation.Instance.PopupStack);
            Forms.WaitingForUser.Add(() => PopupNavigation.Instance.PopupStack.Count > 0);
            Forms.BackHandlers.Add(() =>
            {
                var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
                if (top == null) return false;
                if (!top.SendBackButtonPressed()) PopupNavigation.Instance.PopAsync();
                return true;
            });
            CrossMedia.TakePhotoPath = () => AskPath("Camera", "path of the photo file");
            CrossMedia.TakeVideoPath = () => AskPath("Camera", "path of the video file");
            CrossMedia.PickPhotoPath = () => AskPath("Gallery", "path of the photo file");
            CrossMedia.PickVideoPath = () => AskPath("Gallery", "path of the video file");
            CrossFilePicker.PickFilePath = () => AskPath("Files", "path of the file");
            // A scanner page (however often the app polls its camera) or a popup page pushed as a
            // modal page on top waits for what the user types.
            Forms.WaitingForUser.Add(() => Screen.VisibleChain(Application.Current).LastOrDefault() is ZXingScannerPage
                || Application.Current?.NavigationProxy?.ModalStack?.LastOrDefault() is Rg.Plugins.Popup.Pages.PopupPage);
        }

        private static void ShowUserDialog(PendingDialog pending)
        {
            if (pending.Kind == DialogKind.Toast)
            {
                Dialogs.Notice(string.Join(": ", new[] { pending.Title, pending.Message }.Where(t => !string.IsNullOrEmpty(t))));
                return;
            }
            var dialog = new Dialog { Title = pending.Title, Message = pending.Message, Placeholder = pending.Placeholder };
            switch (pending.Kind)
            {
                case DialogKind.Alert:
                    dialog.Buttons.Add(pending.OkText);
                    dialog.Complete = (b, v) => pending.Answer(true);
                    break;
                case DialogKind.Confirm:
                    dialog.Buttons.AddRange(new[] { pending.OkText, pending.CancelText }.Where(b => b != null));
                    dialog.Complete = (b, v) => pending.Answer(b == pending.OkText);
                    break;
                case DialogKind.Prompt:
                case DialogKind.DatePrompt:
                    dialog.IsPrompt = true;
                    dialog.Value = pending.Kind == DialogKind.DatePrompt ? pending.SelectedDate?.ToString("yyyy-MM-dd") : null;
                    dialog.Buttons.AddRange(new[] { pending.OkText, pending.CancelText }.Where(b => b != null));
                    dialog.Complete = (b, v) =>
                    {
                        var ok = b == null || b == pending.OkText;
                        if (pending.Kind == DialogKind.DatePrompt)
                            pending.Answer(ok, null, DateTime.TryParse(v, out var date) ? date : (DateTime?)null);
                        else pending.Answer(ok, v);
                    };
                    break;
                case DialogKind.ActionSheet:
                    dialog.Buttons.AddRange(pending.Buttons.Concat(new[] { pending.DestructiveText, pending.CancelText }).Where(b => b != null));
                    dialog.Complete = (b, v) => pending.Answer(b != pending.CancelText, b);
                    break;
            }
            lock (_shown) _shown[pending] = dialog;
            Dialogs.Show(dialog);
        }

        /// <summary>A device that takes a file asks the user for its path; Cancel gives none.</summary>
        private static Task<string> AskPath(string title, string what)
        {
            var result = new TaskCompletionSource<string>();
            Dialogs.Show(new Dialog
            {
                Title = title, Message = "Type the " + what + ", or Cancel.", IsPrompt = true, Placeholder = what,
                Buttons = new List<string> { "Cancel" },
                Complete = (b, v) => result.TrySetResult(b == null && !string.IsNullOrWhiteSpace(v) ? v.Trim() : null),
            });
            return result.Task;
        }

        /// <summary>The barcode scanner page on screen takes the typed code as its scan.</summary>
        internal static bool Scan(Page page, string code)
        {
            if (!(page is ZXingScannerPage scanner)) return false;
            scanner.SendScanResult(new ZXing.Result(code, null, null, ZXing.BarcodeFormat.QR_CODE));
            return true;
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<SignaturePadView, object> _laidOut =
            new System.Runtime.CompilerServices.ConditionalWeakTable<SignaturePadView, object>();

        private static readonly System.Reflection.PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);

        /// <summary>A signature typed into a pad is drawn as one stroke across it, a point a letter.</summary>
        internal static bool Sign(Element element, Screen screen)
        {
            if (!(element is SignaturePadView pad)) return false;
            // A phone lays the pad out when it is first shown; a console never lays out.
            if (pad.Width <= 0 && !_laidOut.TryGetValue(pad, out _))
            {
                _laidOut.Add(pad, pad);
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (var view in new[] { pad, pad.Content }.Where(v => v != null))
                        PlatformEnabled.SetValue(view, true);
                    pad.Layout(new Rectangle(0, 0, 300, 100));
                });
            }
            var blank = pad.Strokes == null || !pad.Strokes.Any();
            screen.AddSettable(pad, "signature", blank ? "" : "(signed)", text =>
                pad.AddStroke(text.Select((c, i) => new Point(10 + i * 12, 20 + c % 17))));
            return true;
        }
    }
}
