/*
 * Extends a Syncfusion picker with five string columns built once in the constructor, and keeps
 * the bindable SelectedDate in step with the picker's selection in both directions. A selection
 * change parses the five strings into a DateTime. A SelectedDate change formats the date back into
 * five strings. The shared _updating flag marks a change made by the other direction, so each
 * handler skips it and the two do not feed each other in a loop.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.SfPicker.XForms.SelectionChangedEventArgs;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Picker of a date and time in five columns: year, short month name, day, hour and minute
    /// (e.g. "2024", "Mar", "07", "09", "05"). SelectedDate and the picker's SelectedItem follow
    /// each other; a DateTime put in SelectedItem is taken as the date to show.
    /// </summary>
    public class DateTimePicker : SfPicker
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(DateTimePicker), default(DateTime), BindingMode.TwoWay, propertyChanged: SelectedDateChanged);

        /// <summary>
        /// Column strings must match those that SelectedDateChanged builds and TryRead parses; for
        /// example, day 7 is "07" in both.
        /// </summary>
        private readonly ObservableCollection<object> _years = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _months = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _days = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _hours = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _minutes = new ObservableCollection<object>();
        private bool _updating;

        public DateTimePicker()
        {
            int thisYear = DateTime.Now.Year;
            // Years run from ten before to ten after the year at construction, e.g. 2014 to 2034
            // when built in 2024. A date outside that range formats to a year the column does not
            // hold.
            for (int year = thisYear - 10; year <= thisYear + 10; year++)
                _years.Add(year.ToString(CultureInfo.InvariantCulture));
            for (int month = 1; month <= 12; month++)
                _months.Add(MonthName(month));
            // Every month offers 31 days; TryRead moves an impossible day such as 31 February back
            // to the month's last day.
            for (int day = 1; day <= 31; day++)
                _days.Add(day.ToString("00", CultureInfo.InvariantCulture));
            for (int hour = 0; hour < 24; hour++)
                _hours.Add(hour.ToString("00", CultureInfo.InvariantCulture));
            for (int minute = 0; minute < 60; minute++)
                _minutes.Add(minute.ToString("00", CultureInfo.InvariantCulture));

            // One collection per column, in this order. TryRead relies on it: selection positions
            // 0 to 4 are year, month, day, hour and minute.
            ItemsSource = new ObservableCollection<object> { _years, _months, _days, _hours, _minutes };
            ColumnHeaderText = new ObservableCollection<string> { "Year", "Month", "Day", "Hour", "Minute" };
            ShowHeader = true;
            ShowColumnHeader = true;
            ShowFooter = true;

            SelectionChanged += DateTimePicker_SelectionChanged;
        }

        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        private static string MonthName(int month)
        {
            // Keeps the first three letters of the current culture's month name, e.g. "March"
            // becomes "Mar". TryRead turns a name back into a number by its position in _months
            // plus one.
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month).Substring(0, 3);
        }

        private void DateTimePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_updating)
                return;

            // A DateTime set directly is copied without setting _updating, so SelectedDateChanged
            // then replaces SelectedItem with the five-string form.
            if (SelectedItem is DateTime date)
            {
                SelectedDate = date;
            }
            else if (SelectedItem is IList columns && columns.Count == 5 && TryRead(columns, out var picked))
            {
                // Stops SelectedDateChanged from writing SelectedItem back while the user's own
                // selection is being copied.
                _updating = true;
                SelectedDate = picked;
                _updating = false;
            }
        }

        /// <summary>
        /// A day past the end of the chosen month is moved back to the month's last day.
        /// </summary>
        private bool TryRead(IList columns, out DateTime picked)
        {
            picked = default(DateTime);
            var parts = columns.Cast<object>().Select(c => c?.ToString()).ToList();
            // IndexOf returns -1 for an unknown name, so month 0 marks a month that cannot be
            // read, and the read fails.
            int month = _months.IndexOf(parts[1]) + 1;
            if (month == 0
                || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int year)
                || !int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int day)
                || !int.TryParse(parts[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out int hour)
                || !int.TryParse(parts[4], NumberStyles.Integer, CultureInfo.InvariantCulture, out int minute))
                return false;

            // For example, "2023", "Feb", "31" gives day 28, so the DateTime constructor does not
            // throw. Seconds are always 0.
            day = Math.Min(day, DateTime.DaysInMonth(year, month));
            picked = new DateTime(year, month, day, hour, minute, 0);
            return true;
        }

        static void SelectedDateChanged(BindableObject bindable, object oldVal, object newVal)
        {
            var picker = (DateTimePicker)bindable;
            if (picker._updating)
                return;

            var date = (DateTime)newVal;
            // Set while SelectedItem is replaced, so the SelectionChanged this raises is ignored
            // rather than parsed back into SelectedDate.
            picker._updating = true;
            picker.SelectedItem = new ObservableCollection<object>
            {
                date.Year.ToString(CultureInfo.InvariantCulture),
                MonthName(date.Month),
                date.Day.ToString("00", CultureInfo.InvariantCulture),
                date.Hour.ToString("00", CultureInfo.InvariantCulture),
                date.Minute.ToString("00", CultureInfo.InvariantCulture)
            };
            picker._updating = false;
        }
    }
}
