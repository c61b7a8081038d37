// Console platform (stand-in for the phone's screen and touch): draws the Syncfusion stand-in
// controls and takes taps, typing and picks for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.SfSchedule.XForms;
using Syncfusion.XForms.Accordion;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.TabView;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using RangeSlider = Syncfusion.SfRangeSlider.XForms.SfRangeSlider;

namespace ConsolePlatform
{
    internal static class SyncfusionControls
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<SfSchedule, object> Shown =
            new System.Runtime.CompilerServices.ConditionalWeakTable<SfSchedule, object>();

        public static void Init()
        {
            Screen.Overlays.Add(() => SfPopupLayout.OpenLayouts.Where(OnVisiblePage).Select(l => (Element)l.PopupView));
            // Back closes the popup on top, as a tap beside it does on a phone.
            Forms.BackHandlers.Add(() =>
            {
                var top = SfPopupLayout.OpenLayouts.Where(OnVisiblePage).LastOrDefault();
                top?.Dismiss();
                return top != null;
            });
        }

        /// <summary>A popup layout shows over its own page only while that page is shown (one on no page always).</summary>
        private static bool OnVisiblePage(SfPopupLayout layout)
        {
            Element element = layout;
            while (element != null && !(element is Page))
                element = element.Parent;
            return element == null || Screen.VisibleChain(Application.Current).Contains(element);
        }

        /// <summary>Draws a Syncfusion control; false when the element is none.</summary>
        public static bool Draw(Element element, Screen screen)
        {
            switch (element)
            {
                case SfListView list:
                    screen.DrawRows(list, list.DataSource.DisplayItems, list.ItemTemplate, list.RaiseItemTapped);
                    return true;
                case ToggleButton toggle:
                    screen.AddToggleOf(toggle, string.IsNullOrEmpty(toggle.Text) ? screen.TextOf(toggle.Content) : toggle.Text, toggle.IsChecked == true, () => toggle.RaiseClicked());
                    return true;
                case SfButton button:
                    screen.AddButton(button, string.IsNullOrEmpty(button.Text) ? screen.TextOf(button.Content) : button.Text, () => button.RaiseClicked());
                    return true;
                case SfSwitch sw:
                    screen.AddToggleOf(sw, null, sw.IsOn == true, () => sw.IsOn = sw.IsOn != true);
                    return true;
                case SfSegmentedControl segments:
                    var items = (segments.ItemsSource ?? new object[0]).Cast<object>().ToList();
                    screen.Lines.Add("  segments: " + string.Join(" | ", items.Select((s, i) => i == segments.SelectedIndex ? "[" + s + "]" : s?.ToString())));
                    for (var i = 0; i < items.Count; i++)
                    {
                        var index = i;
                        screen.AddTap(items[i]?.ToString(), () => segments.SelectedIndex = index);
                    }
                    return true;
                case SfComboBox combo:
                    var choices = (combo.DataSource ?? new object[0]).Cast<object>().ToList();
                    var names = choices.Select(c => Member(c, combo.DisplayMemberPath)).ToList();
                    // Without a watermark, the text shown while nothing is chosen is the combo's prompt.
                    screen.AddSettable(combo, string.IsNullOrEmpty(combo.Watermark) ? (combo.SelectedItem == null ? combo.Text : null) : combo.Watermark, Member(combo.SelectedItem, combo.DisplayMemberPath) + (names.Count > 0 ? "  (one of: " + string.Join(" | ", names) + ")" : ""), v =>
                    {
                        var index = names.FindIndex(n => string.Equals(n, v, StringComparison.OrdinalIgnoreCase));
                        if (index < 0) throw new InvalidOperationException("no item '" + v + "' in the list");
                        combo.SelectedItem = choices[index];
                    });
                    return true;
                case SfPicker picker:
                    var options = (picker.ItemsSource as IEnumerable ?? new object[0]).Cast<object>().ToList();
                    screen.AddSettable(picker, picker.HeaderText, picker.SelectedItem + (options.Count > 0 ? "  (one of: " + string.Join(" | ", options) + ")" : ""), v =>
                    {
                        var chosen = options.FirstOrDefault(o => string.Equals(o?.ToString(), v, StringComparison.OrdinalIgnoreCase));
                        if (chosen == null) throw new InvalidOperationException("no item '" + v + "' in the picker");
                        picker.SelectedItem = chosen;
                    });
                    // OK and Cancel are drawn whatever the picker's footer setting, while a real
                    // SfPicker shows them only in its footer, when ShowFooter is true.
                    screen.AddButton(picker, "OK", () => picker.RaiseOkButtonClicked());
                    screen.AddButton(picker, "Cancel", () => picker.RaiseCancelButtonClicked());
                    return true;
                case SfSchedule schedule:
                    // A phone lays the calendar out once, showing this month; a console never lays out.
                    if (Shown.TryGetValue(schedule, out _) == false)
                    {
                        Shown.Add(schedule, schedule);
                        Device.BeginInvokeOnMainThread(() => schedule.RaiseVisibleDatesChanged(DateTime.Today));
                    }
                    // The month's appointments in the order of the days, each as its time and subject;
                    // a tap on "< month" or "month >" moves it a month back or on, as a swipe does.
                    var month = schedule.VisibleDates.Count > 0 ? schedule.VisibleDates[0] : DateTime.Today;
                    screen.Lines.Add("  month: " + (schedule.VisibleDates.Count > 0 ? month.ToString("MMMM yyyy") : ""));
                    screen.AddButton(schedule, "< month", () => schedule.RaiseVisibleDatesChanged(month.AddMonths(-1)));
                    screen.AddButton(schedule, "month >", () => schedule.RaiseVisibleDatesChanged(month.AddMonths(1)));
                    var entries = (schedule.DataSource ?? new object[0]).Cast<object>().OrderBy(a => (a as ScheduleAppointment)?.StartTime).ToList();
                    screen.DrawRows(schedule, entries, ScheduleRow, schedule.RaiseMonthInlineAppointmentTapped);
                    return true;
                case SfTabView tabs:
                    screen.Lines.Add("  tabs: " + string.Join(" | ", tabs.Items.Select((t, i) => i == tabs.SelectedIndex ? "[" + t.Title + "]" : t.Title)));
                    for (var i = 0; i < tabs.Items.Count; i++)
                    {
                        var index = i;
                        screen.AddTap(tabs.Items[i].Title, () => tabs.SelectedIndex = index);
                    }
                    if (tabs.SelectedIndex >= 0 && tabs.SelectedIndex < tabs.Items.Count)
                        screen.DrawElement(tabs.Items[tabs.SelectedIndex].Content);
                    return true;
                case SfAccordion accordion:
                    foreach (var item in accordion.Items)
                    {
                        var header = screen.TextOf(item.Header);
                        screen.Lines.Add("  " + (item.IsExpanded ? "v " : "> ") + header);
                        var it = item;
                        screen.AddTap(header, () => it.IsExpanded = !it.IsExpanded);
                        if (item.IsExpanded) screen.DrawElement(item.Content);
                    }
                    return true;
                case RangeSlider slider:
                    // Typing a number moves the thumb there.
                    screen.AddSettable(slider, null, slider.Value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture),
                        v => slider.RaiseValueChanging(double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)));
                    return true;
                case SfTextInputLayout input:
                    screen.LastLabel = input.Hint;
                    screen.DrawElement(input.InputView);
                    return true;
                case PopupView popup:
                    if (popup.ShowHeader && !string.IsNullOrEmpty(popup.HeaderTitle)) screen.Lines.Add("  " + popup.HeaderTitle);
                    screen.DrawElement(popup.Content);
                    // Only an accept button is drawn, and a tap on it just dismisses the layout; a
                    // real SfPopupLayout in its two-button appearance mode also shows a decline
                    // button in the footer.
                    if (popup.ShowFooter && popup.Parent is SfPopupLayout layout)
                        screen.AddButton(popup, popup.AcceptButtonText, () => layout.Dismiss());
                    return true;
            }
            return false;
        }

        private static readonly DataTemplate ScheduleRow = new DataTemplate(() =>
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, new MultiBinding
            {
                Bindings = { new Binding(nameof(ScheduleAppointment.StartTime)), new Binding(nameof(ScheduleAppointment.EndTime)), new Binding(nameof(ScheduleAppointment.Subject)) },
                StringFormat = "{0:ddd dd MMM HH:mm} - {1:HH:mm} | {2}"
            });
            return label;
        });

        private static string Member(object item, string path)
        {
            if (item == null) return "";
            if (string.IsNullOrEmpty(path)) return item.ToString();
            return item.GetType().GetProperty(path)?.GetValue(item)?.ToString() ?? "";
        }
    }
}
