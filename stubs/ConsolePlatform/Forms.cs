// Console platform (stand-in for the phone's platform, screen and touch): Init sets up
// Xamarin.Forms on a console, LoadApplication starts an app, Run reads commands and prints the
// screen after each one.
//   tap TEXT          a button, toolbar item, tab, switch, list row, a row's context action ("Delete 2")
//                     or anything with a tap gesture ("N. TEXT": a check box or button in list row N)
//   type FIELD TEXT   an entry, editor, search bar or picker by name, placeholder, automation id or label
//                     (a FIELD with spaces goes in double quotes; "N. FIELD": one in list row N)
//   pick N            row N of the lists on screen
//   answer TEXT       the open dialog: a button's text, or a prompt's value
//   back              the hardware back button
//   menu              shows or hides the master page
//   network off|on    the phone loses or regains its network
//   (a head's own)    the commands a head adds through Commands (SFDC: scan, nfc)
//   quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsolePlatform
{
    public static class Forms
    {
        private static List<Page> _appeared = new List<Page>();
        // A page holds back its alerts until a platform has taken it; this platform takes every page it shows.
        private static readonly PropertyInfo PlatformEnabled =
            typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        public static UiThread Ui { get; private set; }

        /// <summary>Answers whether the work still running waits for the user (a dialog stand-in adds its check).</summary>
        public static readonly List<Func<bool>> WaitingForUser = new List<Func<bool>> { () => Dialogs.Top != null };

        public static void Init()
        {
            if (Ui != null) return;
            Ui = new UiThread();
            new Requests(Ui);
            Ui.Error += e => Dialogs.Notice("error: " + (e.InnerException ?? e).Message);
            Device.PlatformServices = new PlatformServices(Ui);
            Device.Info = new ConsoleDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Ui.Invoke(() => Dialogs.SubscribePageDialogs(typeof(Forms)));
            Plugins.Init();
            SyncfusionControls.Init();
        }

        public static T Invoke<T>(Func<T> work) => Ui.Invoke(work);

        public static void LoadApplication(Application app)
        {
            // As a phone's platform does, a new main page starts with no modal page over it.
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != nameof(Application.MainPage)) return;
                while (app.NavigationProxy.ModalStack.Count > 0) app.NavigationProxy.PopModalAsync(false);
            };
            Ui.Invoke(() => app.SendStart());
        }

        /// <summary>Prints the first screen, then runs each command read and prints the screen after it, until quit or end of input.</summary>
        public static void Run(Application app, TextReader input, TextWriter output)
        {
            output.WriteLine(Show(app));
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                output.WriteLine("> " + line);
                output.WriteLine(Do(app, line));
            }
        }

        /// <summary>Runs one command and returns the screen after it.</summary>
        public static string Do(Application app, string command)
        {
            string error = null;
            try { Ui.Invoke(() => Execute(app, command)); }
            catch (AggregateException e) { error = (e.InnerException?.InnerException ?? e.InnerException ?? e).Message; }
            var screen = Show(app);
            return error == null ? screen : "! " + error + Environment.NewLine + screen;
        }

        /// <summary>Waits until the app is idle, sends appearing/disappearing to the pages that came and went, and draws the screen.
        /// Each round draws before it waits, so the work a first draw queues (a calendar's layout) is done before printing; it leaves the notices to the printed draw.</summary>
        public static string Show(Application app)
        {
            // As on a phone, a page that has gone hears so at once: work may be waiting for it.
            Ui.Invoke(() => UpdateAppearing(app));
            for (var round = 0; round < 10; round++)
            {
                Ui.Invoke(() => Screen.Draw(app, false));
                Ui.WaitIdle(() => WaitingForUser.Any(w => w()));
                if (!Ui.Invoke(() => UpdateAppearing(app))) break;
            }
            return Ui.Invoke(() => Screen.Draw(app).ToString());
        }

        private static bool UpdateAppearing(Application app)
        {
            var now = new List<Page>();
            Alive(app.NavigationProxy?.ModalStack?.LastOrDefault() ?? app.MainPage, now);
            now.AddRange(Screen.Overlays.SelectMany(o => o()).OfType<Page>());
            if (now.SequenceEqual(_appeared)) return false;
            foreach (var page in _appeared.AsEnumerable().Reverse().Where(p => !now.Contains(p)).ToList())
                ((IPageController)page).SendDisappearing();
            var before = _appeared;
            _appeared = now;
            foreach (var page in now) PlatformEnabled.SetValue(page, true);
            foreach (var page in now.Where(p => !before.Contains(p)))
                ((IPageController)page).SendAppearing();
            return true;
        }

        /// <summary>The pages alive on screen: a master-detail page keeps both its master and its detail.</summary>
        private static void Alive(Page page, List<Page> pages)
        {
            if (page == null) return;
            pages.Add(page);
            switch (page)
            {
                case MasterDetailPage md: Alive(md.Master, pages); Alive(md.Detail, pages); break;
                case FlyoutPage fp: Alive(fp.Flyout, pages); Alive(fp.Detail, pages); break;
                case IPageContainer<Page> container: Alive(container.CurrentPage, pages); break;
            }
        }

        private static void Execute(Application app, string command)
        {
            var space = command.IndexOf(' ');
            var verb = space < 0 ? command : command.Substring(0, space);
            var rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            var screen = Screen.Draw(app);
            switch (verb)
            {
                case "tap":
                    if (Dialogs.Top != null) throw new InvalidOperationException("a dialog is open: answer it");
                    var tap = Find(screen.Taps, t => t.Text, rest);
                    if (tap.Tap != null) { tap.Tap(); return; }
                    var row = Find(screen.Rows, r => r.Text, rest);
                    if (row.Pick != null) { row.Pick(); return; }
                    var inRow = screen.RowTaps.FirstOrDefault(t => string.Equals(t.Text, rest, StringComparison.OrdinalIgnoreCase));
                    if (inRow.Tap != null) { inRow.Tap(); return; }
                    throw new InvalidOperationException("nothing to tap called '" + rest + "'");
                case "type":
                    if (Dialogs.Top != null) throw new InvalidOperationException("a dialog is open: answer it");
                    string field, text;
                    if (rest.StartsWith("\""))
                    {
                        var end = rest.IndexOf('"', 1);
                        field = rest.Substring(1, end - 1);
                        text = rest.Substring(end + 1).Trim();
                    }
                    else
                    {
                        var cut = rest.IndexOf(' ');
                        field = cut < 0 ? rest : rest.Substring(0, cut);
                        text = cut < 0 ? "" : rest.Substring(cut + 1);
                    }
                    var target = screen.Fields.FirstOrDefault(f => f.Names.Any(n => string.Equals(n, field, StringComparison.OrdinalIgnoreCase)));
                    if (target.Set == null)
                        target = screen.Fields.FirstOrDefault(f => f.Names.Any(n => n.IndexOf(field, StringComparison.OrdinalIgnoreCase) >= 0));
                    if (target.Set == null)
                        target = screen.RowFields.FirstOrDefault(f => f.Names.Any(n => string.Equals(n, field, StringComparison.OrdinalIgnoreCase)));
                    if (target.Set == null) throw new InvalidOperationException("no field called '" + field + "'");
                    target.Set(text);
                    return;
                case "pick":
                    if (!int.TryParse(rest, out var n) || n < 1 || n > screen.Rows.Count)
                        throw new InvalidOperationException("no row " + rest + " on screen");
                    screen.Rows[n - 1].Pick();
                    return;
                case "answer":
                    if (Dialogs.Top == null && Plugins.Scan(Screen.VisibleChain(app).LastOrDefault(), rest)) return;
                    if (Dialogs.Top == null) throw new InvalidOperationException("no dialog is open");
                    if (!Dialogs.Answer(rest)) throw new InvalidOperationException("the dialog has no button '" + rest + "'");
                    return;
                case "back":
                    Back(app);
                    return;
                case "menu":
                    var chain = Screen.VisibleChain(app);
                    var master = app.MainPage as MasterDetailPage ?? chain.OfType<MasterDetailPage>().FirstOrDefault();
                    if (master != null) { master.IsPresented = !master.IsPresented; return; }
                    var flyout = chain.OfType<FlyoutPage>().FirstOrDefault() ?? app.MainPage as FlyoutPage;
                    if (flyout != null) { flyout.IsPresented = !flyout.IsPresented; return; }
                    throw new InvalidOperationException("this screen has no menu");
                case "network":
                    if (rest != "off" && rest != "on") throw new InvalidOperationException("network off or network on");
                    Xamarin.Essentials.Connectivity.Change(rest == "on" ? Xamarin.Essentials.NetworkAccess.Internet : Xamarin.Essentials.NetworkAccess.None);
                    return;
                default:
                    if (Commands.Any(c => c(verb, rest))) return;
                    throw new InvalidOperationException("unknown command '" + verb + "': tap, type, pick, answer, back, menu, network, quit");
            }
        }

        private static T Find<T>(List<T> items, Func<T, string> text, string wanted)
        {
            var exact = items.Where(i => string.Equals(text(i)?.Trim(), wanted, StringComparison.OrdinalIgnoreCase)).ToList();
            if (exact.Count > 0) return exact[0];
            return items.FirstOrDefault(i => text(i)?.IndexOf(wanted, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>The hardware back button: a dialog is cancelled, a popup closes, else the app's TryGoBack decides, then the page.</summary>
        private static async void Back(Application app)
        {
            var dialog = Dialogs.Top;
            if (dialog != null)
            {
                Dialogs.Answer(dialog.Buttons.LastOrDefault() ?? "");
                return;
            }
            foreach (var handler in BackHandlers)
                if (handler()) return;
            var tryGoBack = app.GetType().GetMethod("TryGoBack", Type.EmptyTypes);
            if (tryGoBack != null && !await (Task<bool>)tryGoBack.Invoke(app, null)) return;
            var top = app.NavigationProxy.ModalStack.LastOrDefault() ?? app.MainPage;
            if (top != null && top.SendBackButtonPressed()) return;
            if (top != null && top != app.MainPage) await app.MainPage.Navigation.PopModalAsync();
            else Dialogs.Notice("back: the app would close");
        }

        /// <summary>Commands a head adds for the phone's own readers (verb, then the rest of the line): true when it took the command.</summary>
        public static readonly List<Func<string, string, bool>> Commands = new List<Func<string, string, bool>>();

        /// <summary>Stand-ins that take the back button first (a popup stack): true when they handled it.</summary>
        public static readonly List<Func<bool>> BackHandlers = new List<Func<bool>>();
    }
}
