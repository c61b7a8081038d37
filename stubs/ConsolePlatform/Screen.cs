// Console platform (stand-in for the phone's platform and its screen): draws the current screen as
// text — the top dialog or popup if one is open, else the visible page with its title, toolbar
// items and visible elements in order, list rows drawn through their item templates and numbered —
// and records what on it can be tapped, typed into or picked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsolePlatform
{
    public class Screen
    {
        public readonly List<string> Lines = new List<string>();
        internal readonly List<(string Text, Action Tap)> Taps = new List<(string, Action)>();
        internal readonly List<(List<string> Names, Action<string> Set)> Fields = new List<(List<string>, Action<string>)>();
        internal readonly List<(string Text, Action Pick)> Rows = new List<(string, Action)>();
        /// <summary>What list rows hold (check boxes, buttons, entries), named "N. name" for row N; used when nothing else has the name.</summary>
        internal readonly List<(string Text, Action Tap)> RowTaps = new List<(string, Action)>();
        internal readonly List<(List<string> Names, Action<string> Set)> RowFields = new List<(List<string>, Action<string>)>();
        private string _lastLabel;
        // Labels already drawn as the name of the switch before them.
        private readonly HashSet<Label> _namingLabels = new HashSet<Label>();

        internal string LastLabel { set => _lastLabel = value; }

        /// <summary>Extra places a stand-in keeps what is on screen over the page (popup stacks, open popup layouts).</summary>
        public static readonly List<Func<IEnumerable<Element>>> Overlays = new List<Func<IEnumerable<Element>>>();

        public static void Notice(string text) => Dialogs.Notice(text);

        public override string ToString() => string.Join(Environment.NewLine, Lines);

        internal static Screen Draw(Application app, bool takeNotices = true)
        {
            var screen = new Screen();
            foreach (var notice in takeNotices ? Dialogs.TakeNotices() : new List<string>()) screen.Lines.Add("* " + notice);
            var dialog = Dialogs.Top;
            if (dialog != null)
            {
                screen.DrawDialog(dialog);
                return screen;
            }
            var overlay = Overlays.SelectMany(o => o()).LastOrDefault();
            if (overlay != null)
            {
                screen.Lines.Add("== popup ==");
                screen.DrawPageOrView(overlay);
                return screen;
            }
            var chain = VisibleChain(app);
            var page = chain.LastOrDefault();
            if (page == null)
            {
                screen.Lines.Add("(no page)");
                return screen;
            }
            screen.DrawPageHead(chain);
            if (page is ZXing.Net.Mobile.Forms.ZXingScannerPage)
                screen.Lines.Add("  (camera: `answer CODE` gives it a scanned code, `back` closes it)");
            screen.DrawPageOrView(page);
            return screen;
        }

        /// <summary>The pages shown, from the top modal page (or the main page) down to the leaf.</summary>
        internal static List<Page> VisibleChain(Application app)
        {
            var chain = new List<Page>();
            var page = app?.NavigationProxy?.ModalStack?.LastOrDefault() ?? app?.MainPage;
            while (page != null)
            {
                chain.Add(page);
                switch (page)
                {
                    case MasterDetailPage md: page = md.IsPresented ? md.Master : md.Detail; break;
                    case FlyoutPage fp: page = fp.IsPresented ? fp.Flyout : fp.Detail; break;
                    case NavigationPage np: page = np.CurrentPage; break;
                    case TabbedPage tp: page = tp.CurrentPage; break;
                    case CarouselPage cp: page = cp.CurrentPage; break;
                    default: page = null; break;
                }
            }
            return chain;
        }

        private void DrawDialog(Dialog dialog)
        {
            Lines.Add("== dialog" + (string.IsNullOrEmpty(dialog.Title) ? "" : ": " + dialog.Title) + " ==");
            if (!string.IsNullOrEmpty(dialog.Message)) Lines.Add("  " + dialog.Message);
            if (dialog.IsPrompt) Lines.Add("  " + (dialog.Placeholder ?? "value") + ": [" + dialog.Value + "]");
            Lines.Add("  " + string.Join(" ", dialog.Buttons.Select(b => "(" + b + ")")));
        }

        private void DrawPageHead(List<Page> chain)
        {
            var leaf = chain.Last();
            Lines.Add("== " + (leaf.Title ?? chain.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t)) ?? leaf.GetType().Name) + " ==");
            // Disabled toolbar items are left out here, neither listed nor tappable, whereas a
            // phone still shows a disabled toolbar item, dimmed.
            var toolbar = chain.SelectMany(p => p.ToolbarItems).Where(t => t.IsEnabled).ToList();
            if (toolbar.Count > 0)
            {
                Lines.Add("  toolbar: " + string.Join(" | ", toolbar.Select(t => t.Text ?? t.AutomationId ?? t.StyleId ?? "(toolbar icon)")));
                foreach (var item in toolbar)
                    Taps.Add((item.Text ?? item.AutomationId ?? item.StyleId ?? "(toolbar icon)", () => ((IMenuItemController)item).Activate()));
            }
            var tabs = chain.OfType<TabbedPage>().LastOrDefault();
            if (tabs != null)
            {
                Lines.Add("  tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? "[" + c.Title + "]" : c.Title)));
                foreach (var child in tabs.Children)
                    Taps.Add((child.Title ?? "", () => tabs.CurrentPage = child));
            }
            var master = chain.OfType<MasterDetailPage>().Select(m => (Page)m).Concat(chain.OfType<FlyoutPage>()).LastOrDefault();
            if (master != null) Lines.Add("  (menu: `menu` shows or hides it)");
        }

        private void DrawPageOrView(Element element)
        {
            if (element is ContentPage cp) Draw(cp.Content);
            else if (element is Page page) Draw(page);
            else Draw(element);
        }

        private void Draw(Element element)
        {
            if (element == null) return;
            if (element is VisualElement ve && !ve.IsVisible) return;
            switch (element)
            {
                case Label label:
                    if (_namingLabels.Contains(label)) return;
                    if (label.FontFamily?.IndexOf("icons", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // A picture drawn from an icon font: only a tappable one is shown.
                        if (label.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                        {
                            var icon = IconCaption();
                            Lines.Add("  < " + icon + " >");
                            AddTapGestures(label, icon);
                        }
                        return;
                    }
                    var text = OneLine(label.FormattedText?.ToString() ?? label.Text ?? "");
                    if (text.Length > 0)
                    {
                        Lines.Add("  " + OneLine(text));
                        _lastLabel = OneLine(text);
                        AddTapGestures(label, text);
                    }
                    return;
                case Button button:
                    var caption = OneLine(button.Text ?? "") is var shown && shown.Length > 0 ? shown : button.StyleId ?? button.AutomationId ?? IconCaption();
                    Lines.Add("  [ " + caption + " ]" + (button.IsEnabled ? "" : " (disabled)"));
                    if (button.IsEnabled) Taps.Add((caption, () => button.SendClicked()));
                    return;
                case Entry entry:
                    // The typed value is set as Text in one step and Completed is raised at once,
                    // so TextChanged fires once for the whole value; on a phone it fires on each
                    // keystroke, and Completed only when the user presses return.
                    AddField(entry, entry.Placeholder, entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text,
                        v => { entry.Text = v; entry.SendCompleted(); });
                    return;
                case Editor editor:
                    // An editor also gets Completed right after its text is set, while on a phone
                    // an editor raises Completed only when it loses focus.
                    AddField(editor, editor.Placeholder, editor.Text, v => { editor.Text = v; editor.SendCompleted(); });
                    return;
                case SearchBar search:
                    // Setting the text here also presses the search button at once; on a phone the
                    // search runs only when the user presses it.
                    AddField(search, search.Placeholder, search.Text, v => { search.Text = v; ((ISearchBarController)search).OnSearchButtonPressed(); });
                    return;
                case Switch toggle:
                    NameByLabelAfter(toggle);
                    AddToggle(toggle, toggle.IsToggled, () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case CheckBox check:
                    AddToggle(check, check.IsChecked, () => check.IsChecked = !check.IsChecked);
                    return;
                case Picker picker:
                    DrawPicker(picker);
                    return;
                case DatePicker date:
                    AddField(date, "date", date.Date.ToString("yyyy-MM-dd"), v => { if (DateTime.TryParse(v, out var d)) date.Date = d; }, _lastLabel + " date");
                    return;
                case TimePicker time:
                    AddField(time, "time", time.Time.ToString(@"hh\:mm"), v => { if (TimeSpan.TryParse(v, out var t)) time.Time = t; }, _lastLabel + " time");
                    return;
                case WebView web:
                    // A console shows no web page: the address it would load is shown.
                    Lines.Add("  web page: " + ((web.Source as UrlWebViewSource)?.Url ?? ""));
                    return;
                case Xamarin.Forms.Maps.Map map:
                    // A console shows no map: the places pinned on it are shown.
                    foreach (var pin in map.Pins)
                        Lines.Add(FormattableString.Invariant($"  map pin: {pin.Label} ({pin.Address}) at {pin.Position.Latitude},{pin.Position.Longitude}"));
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning) Lines.Add("  (busy)");
                    return;
                case ListView list:
                    DrawListView(list);
                    return;
                case ItemsView items:
                    DrawItems(items, items.ItemsSource, items.ItemTemplate, item => Select(items, item));
                    return;
            }
            if (Plugins.Sign(element, this) || SyncfusionControls.Draw(element, this) || DrawThirdParty(element)) return;
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                var inner = new Screen();
                inner.DrawChildren(element);
                var text = string.Join(" ", inner.Lines.Select(l => l.Trim()));
                if (text.Length == 0) text = IconName(view);
                if (text.Length > 0)
                {
                    Lines.Add("  < " + text + " >");
                    AddTapGestures(view, text);
                    return;
                }
            }
            DrawChildren(element);
        }

        /// <summary>An icon-only tap target is named by the app resource key of its glyph (e.g. BarcodeScan), else "(icon)".</summary>
        private static string IconName(View view)
        {
            var glyph = view.LogicalChildren.OfType<Label>().Select(l => l.Text).FirstOrDefault(t => !string.IsNullOrEmpty(t));
            if (glyph == null) return "";
            var key = Application.Current?.Resources.FirstOrDefault(r => r.Value as string == glyph).Key;
            return key ?? view.StyleId ?? view.AutomationId ?? "(icon)";
        }

        private void DrawChildren(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Draw(child);
        }

        /// <summary>Controls of the stand-in packages, read by their property names.</summary>
        private bool DrawThirdParty(Element element)
        {
            var type = element.GetType();
            if (type.Assembly == typeof(View).Assembly) return false;
            var itemsSource = Property(element, "ItemsSource") as IEnumerable;
            var template = Property(element, "ItemTemplate") as DataTemplate;
            if (template != null)
            {
                var pick = type.GetMethod("PickItem", new[] { typeof(object) });
                var shown = Property(element, "DisplayItems") as IEnumerable ?? itemsSource;
                DrawItems(element, shown, template, pick == null ? null : (Action<object>)(item => pick.Invoke(element, new[] { item })));
                return true;
            }
            var text = Property(element, "Text") as string;
            var click = type.GetMethod("SendClicked", Type.EmptyTypes);
            if (click != null && !(element is Layout))
            {
                var caption = text ?? element.StyleId ?? IconCaption();
                var enabled = !(element is VisualElement v) || v.IsEnabled;
                Lines.Add("  [ " + caption + " ]" + (enabled ? "" : " (disabled)"));
                if (enabled) Taps.Add((caption, () => click.Invoke(element, null)));
                return true;
            }
            var isChecked = type.GetProperty("IsChecked");
            if (isChecked != null && isChecked.PropertyType == typeof(bool?) || isChecked?.PropertyType == typeof(bool))
            {
                var on = isChecked.GetValue(element) as bool? == true;
                if (!string.IsNullOrEmpty(text)) _lastLabel = text;
                AddToggle(element, on, () => isChecked.SetValue(element, !on));
                return true;
            }
            // A number box: typing a number sets its Value.
            var value = type.GetProperty("Value");
            if (value != null && value.CanWrite && element is VisualElement box)
            {
                var numberType = value.PropertyType == typeof(object) ? typeof(double) : value.PropertyType;
                AddField(box, null, value.GetValue(element)?.ToString(), v => value.SetValue(element, Convert.ChangeType(v, numberType, System.Globalization.CultureInfo.InvariantCulture)));
                return true;
            }
            return false;
        }

        private void DrawPicker(Picker picker)
        {
            var items = picker.ItemsSource != null
                ? picker.ItemsSource.Cast<object>().Select(i => Display(picker.ItemDisplayBinding, i)).ToList()
                : picker.Items.ToList();
            var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? items[picker.SelectedIndex] : "";
            AddField(picker, picker.Title, selected + (items.Count > 0 ? "  (one of: " + string.Join(" | ", items) + ")" : ""), v =>
            {
                var index = items.FindIndex(i => string.Equals(i, v, StringComparison.OrdinalIgnoreCase));
                // On a phone the user can only choose among the listed items, so this has no
                // counterpart there: the typed name must match an item's shown text (ignoring
                // case), and a name that matches none throws.
                if (index < 0) throw new InvalidOperationException("no item '" + v + "' in " + (picker.Title ?? "the picker"));
                picker.SelectedIndex = index;
            });
        }

        private static string Display(BindingBase binding, object item)
        {
            if (binding == null) return item?.ToString();
            var probe = new Label { BindingContext = item };
            probe.SetBinding(Label.TextProperty, binding);
            var text = probe.Text;
            // The picker's own binding is lent to the probe: it is taken back so the next item can use it.
            probe.RemoveBinding(Label.TextProperty);
            return text;
        }

        private void DrawListView(ListView list)
        {
            var header = list.Header as View;
            if (header != null) Draw(header);
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    var head = group.HeaderContent != null ? CellText(group.HeaderContent) : group.Name;
                    if (!string.IsNullOrWhiteSpace(head)) Lines.Add("  -- " + head + " --");
                    for (var i = 0; i < group.Count; i++)
                    {
                        var gi = g; var ii = i; var cell = group[i];
                        AddRow(CellText(cell), () => TapRow(cell, () => list.NotifyRowTapped(gi, ii, cell)));
                        AddContextActions(cell);
                    }
                }
            }
            else
            {
                for (var i = 0; i < templated.Count; i++)
                {
                    var index = i; var cell = templated[i];
                    AddRow(CellText(cell), () => TapRow(cell, () => list.NotifyRowTapped(index, cell)));
                    AddContextActions(cell);
                }
            }
            if (list.Footer is View footer) Draw(footer);
        }

        /// <summary>
        /// A touch on a row: where the cell's content (through its frames and content views) takes
        /// taps itself, its tap gesture gets the touch, as on a phone; otherwise the list's row tap.
        /// </summary>
        private static void TapRow(Cell cell, Action rowTapped)
        {
            var view = (cell as ViewCell)?.View;
            while (view != null && !view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                view = (view as ContentView)?.Content;
            if (view == null) rowTapped();
            else foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) Fire(tap, view);
        }

        /// <summary>A row's context actions (a long press on a phone), tapped as "ACTION N".</summary>
        private void AddContextActions(Cell cell)
        {
            var actions = cell.ContextActions.Where(a => a.IsEnabled && !string.IsNullOrEmpty(a.Text)).ToList();
            if (actions.Count == 0) return;
            Lines[Lines.Count - 1] += "  (hold: " + string.Join(" | ", actions.Select(a => a.Text)) + ")";
            foreach (var action in actions)
                Taps.Add((action.Text + " " + Rows.Count, () => ((IMenuItemController)action).Activate()));
        }

        private string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell text: return OneLine(string.Join(" | ", new[] { text.Text, text.Detail }.Where(t => !string.IsNullOrWhiteSpace(t))));
                case SwitchCell sw: return (sw.On ? "[x] " : "[ ] ") + sw.Text;
                case EntryCell entry: return entry.Label + ": [" + entry.Text + "]";
                case ViewCell vc: return RowText(vc.View);
                default: return cell?.ToString();
            }
        }

        /// <summary>The text of a row's view; a button in the row is tapped by its text, as a finger on the phone taps it.</summary>
        private string RowText(View view)
        {
            var inner = new Screen();
            inner.Draw(view);
            Taps.AddRange(inner.Taps);
            var row = (Rows.Count + 1) + ". ";
            RowTaps.AddRange(inner.Taps.Select(t => (row + t.Text, t.Tap)));
            RowFields.AddRange(inner.Fields.Select(f => (f.Names.Select(n => row + n).ToList(), f.Set)));
            return string.Join(" | ", inner.Lines.Select(l => l.Trim()).Where(l => l.Length > 0));
        }

        private string ViewText(View view)
        {
            var inner = new Screen();
            inner.Draw(view);
            return string.Join(" | ", inner.Lines.Select(l => l.Trim()).Where(l => l.Length > 0));
        }

        private void DrawItems(Element owner, IEnumerable source, DataTemplate template, Action<object> select)
        {
            if (source == null) return;
            foreach (var entry in source.Cast<object>().ToList())
            {
                // A grouped source yields groups that are themselves lists of items.
                if (entry is IEnumerable group && !(entry is string) && (owner is ItemsView iv && IsGrouped(iv) || Property(owner, "IsGrouped") as bool? == true))
                {
                    Lines.Add("  -- " + entry + " --");
                    foreach (var item in group.Cast<object>().ToList()) DrawItem(owner, item, template, select);
                }
                else DrawItem(owner, entry, template, select);
            }
        }

        private static bool IsGrouped(ItemsView view) => view is GroupableItemsView g && g.IsGrouped;

        private void DrawItem(Element owner, object item, DataTemplate template, Action<object> select)
        {
            var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, owner) : template;
            View view;
            if (chosen == null) view = new Label { Text = item?.ToString() };
            else
            {
                var content = chosen.CreateContent();
                view = content as View ?? (content as ViewCell)?.View;
                if (view == null && content is TextCell tc)
                    view = new Label { Text = tc.Text };
            }
            if (view == null) return;
            view.BindingContext = item;
            view.Parent = owner;
            var text = RowText(view);
            AddRow(text, () =>
            {
                select?.Invoke(item);
                foreach (var tap in TapGesturesBelow(view)) Fire(tap.Gesture, tap.View);
            });
        }

        private static void Select(ItemsView view, object item)
        {
            if (view is SelectableItemsView selectable)
            {
                // With multiple selection, picking a row adds its item to SelectedItems every
                // time, even when it is already there; on a phone a second tap on a selected item
                // deselects it.
                if (selectable.SelectionMode == SelectionMode.Multiple) selectable.SelectedItems.Add(item);
                else if (selectable.SelectionMode == SelectionMode.Single) selectable.SelectedItem = item;
            }
        }

        private static IEnumerable<(TapGestureRecognizer Gesture, View View)> TapGesturesBelow(Element element)
        {
            if (element is View v)
                foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>()) yield return (g, v);
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var found in TapGesturesBelow(child)) yield return found;
        }

        private void AddRow(string text, Action pick)
        {
            Rows.Add((text, pick));
            Lines.Add("  " + Rows.Count + ". " + text);
        }

        private void AddTapGestures(View view, string text)
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                Taps.Add((OneLine(text), () => Fire(tap, view)));
        }

        private static void Fire(TapGestureRecognizer tap, View view) => tap.SendTapped(view);

        internal void DrawElement(Element element) => Draw(element);

        internal string TextOf(View view) => view == null ? "" : ViewText(view);

        internal void AddTap(string text, Action tap)
        {
            if (!string.IsNullOrEmpty(text)) Taps.Add((text, tap));
        }

        internal void AddButton(VisualElement element, string text, Action tap)
        {
            var caption = (string.IsNullOrEmpty(text) ? null : text) ?? element.StyleId ?? element.AutomationId ?? IconCaption();
            Lines.Add("  [ " + caption + " ]" + (element.IsEnabled ? "" : " (disabled)"));
            if (element.IsEnabled) Taps.Add((caption, tap));
        }

        internal void AddToggleOf(Element element, string text, bool on, Action toggle)
        {
            if (!string.IsNullOrEmpty(text)) _lastLabel = text;
            AddToggle(element, on, toggle);
        }

        internal void DrawRows(Element owner, IEnumerable source, DataTemplate template, Action<object> pick) =>
            DrawItems(owner, source, template, pick);

        internal void AddSettable(VisualElement element, string placeholder, string value, Action<string> set) =>
            AddField(element, placeholder, value, set);

        private void AddField(VisualElement element, string placeholder, string value, Action<string> set, string alsoCalled = null)
        {
            var names = new List<string> { element.StyleId, element.AutomationId, placeholder, _lastLabel, alsoCalled }
                .Where(n => !string.IsNullOrWhiteSpace(n)).Distinct().ToList();
            var shown = new[] { placeholder, _lastLabel }.FirstOrDefault(n => !string.IsNullOrWhiteSpace(n)) ?? names.FirstOrDefault() ?? element.GetType().Name;
            Lines.Add("  " + shown + ": [" + value + "]" + (element.IsEnabled ? "" : " (read only)"));
            if (element.IsEnabled) Fields.Add((names, set));
        }

        /// <summary>
        /// A switch in a row whose label follows it (switch, then its text, left to right) is named by that label.
        /// </summary>
        private void NameByLabelAfter(View toggle)
        {
            if (!(toggle.Parent is StackLayout row) || row.Orientation != StackOrientation.Horizontal) return;
            var index = row.Children.IndexOf(toggle);
            if (index + 1 < row.Children.Count && row.Children[index + 1] is Label label && label.IsVisible && !string.IsNullOrWhiteSpace(label.Text))
            {
                _namingLabels.Add(label);
                _lastLabel = OneLine(label.Text);
            }
        }

        private int _icons;

        /// <summary>An icon-only button: "(icon)", then "(icon 2)", "(icon 3)"... on the same screen.</summary>
        private string IconCaption() => ++_icons == 1 ? "(icon)" : "(icon " + _icons + ")";

        private void AddToggle(Element element, bool on, Action toggle)
        {
            var name = element.StyleId ?? element.AutomationId ?? _lastLabel ?? element.GetType().Name;
            Lines.Add("  [" + (on ? "x" : " ") + "] " + name);
            if (!(element is VisualElement v) || v.IsEnabled)
            {
                Taps.Add((name, toggle));
                if (_lastLabel != null && _lastLabel != name) Taps.Add((_lastLabel, toggle));
            }
        }

        private static object Property(object target, string name)
        {
            try { return target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(target); }
            catch (TargetInvocationException) { return null; }
        }

        /// <summary>One line of text, without the icon-font glyphs (private-use characters) a phone draws as pictures.</summary>
        private static string OneLine(string text) =>
            new string(text.Replace("\r", "").Replace("\n", " / ").Where(c => c < '\uE000' || c > '\uF8FF').ToArray()).Trim();
    }
}
