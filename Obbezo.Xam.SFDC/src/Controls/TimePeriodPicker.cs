/*
 * A Syncfusion picker with four columns (days 0–30, hours 0–23, minutes and seconds 00–59) that
 * exposes the choice as a nullable TimeSpan. The constructor fills the four column lists, nests
 * them in Time as ItemsSource and sets Headers as the column titles. SelectedTimePeriod converts
 * between the picker's SelectedItem, a collection of four strings, and a TimeSpan.
 */
using System;
using System.Collections.ObjectModel;
using Syncfusion.SfPicker.XForms;

namespace Obbezo.Xam.SFDC.Controls
{
	public class TimePeriodPicker : SfPicker
    {
        public TimeSpan? SelectedTimePeriod
        {
            get
            {
                var selectedPeriod = this.SelectedItem as ObservableCollection<object>;

                // A selection that is null, not an ObservableCollection<object> or not exactly
                // four items long yields null.
                if (selectedPeriod != null && selectedPeriod.Count == 4)
                {
                    // For example "2", "5", "07", "09" parse to 2 days 05:07:09; leading zeros
                    // parse fine.
                    if (int.TryParse((string)selectedPeriod[0], out var days) &&
                        int.TryParse((string)selectedPeriod[1], out var hours) &&
                        int.TryParse((string)selectedPeriod[2], out var minutes) &&
                        int.TryParse((string)selectedPeriod[3], out var seconds))
                    {
                        return new TimeSpan(days, hours, minutes, seconds);
                    }
                }

                return null;
            }
            set
            {
                // Compares against the parsed getter, so assigning the period already shown does
                // nothing.
                if (SelectedTimePeriod == value) return;
                
                // Null leaves SelectedItem as it is but still raises the change notification
                // below.
                if(value != null)
                {
                    // Minutes and seconds are padded to two digits to match the "07"-style column
                    // entries, while days and hours stay unpadded like their columns.
                    SelectedItem = new ObservableCollection<object> { value.Value.Days.ToString(), value.Value.Hours.ToString(), value.Value.Minutes.ToString().PadLeft(2, '0'), value.Value.Seconds.ToString().PadLeft(2, '0') };
                }

                OnPropertyChanged(nameof(SelectedTimePeriod));
            }
        }

        private ObservableCollection<object> _Time;

        /// <summary>
        /// Holds the four column lists in order: days, hours, minutes, seconds.
        /// </summary>
        public ObservableCollection<object> Time
        {
            get { return _Time; }
            set
            {
                if (object.Equals(Time, value)) return;
                _Time = value;
                OnPropertyChanged(nameof(Time));
            }
        }

        public ObservableCollection<object> Second;

        public ObservableCollection<object> Minute;

        public ObservableCollection<object> Hour;

        public ObservableCollection<object> Day;

        private ObservableCollection<string> _Headers;

        public ObservableCollection<string> Headers
        {
            get { return _Headers; }
            set
            {
                if (object.Equals(Headers, value)) return;
                _Headers = value;
                OnPropertyChanged(nameof(Headers));
            }
        }

        public TimePeriodPicker()
        {
            // The collections must exist before PopulateTimeCollection fills them and before
            // ItemsSource is set.
            Time = new ObservableCollection<object>();
            Day = new ObservableCollection<object>();
            Hour = new ObservableCollection<object>();
            Minute = new ObservableCollection<object>();
            Second = new ObservableCollection<object>();
            Headers = new ObservableCollection<string>();
            Headers.Add("Days");
            Headers.Add("Hours");
            Headers.Add("Minutes");
            Headers.Add("Seconds");

            ShowFooter = true;
            ShowHeader = true;
            ShowColumnHeader = true;
            HeaderText = "Time Period Picker";
            PopulateTimeCollection();
            ItemsSource = Time;
            ColumnHeaderText = Headers;
        }

        void PopulateTimeCollection()
        {
            // Inclusive bound, so there are 31 day entries, 0 to 30.
            for (var i = 0; i <= 30; i++)
            {
                Day.Add(i.ToString());
            }

            for (var i = 0; i <= 23; i++)
            {
                Hour.Add(i.ToString());
            }

            for (var i = 0; i < 60; i++)
            {
                // Values under 10 get a leading zero, so 5 becomes "05".
                if(i < 10)
                {
                    Minute.Add("0" + i.ToString());
                    Second.Add("0" + i.ToString());
                }
                else
                {
                    Minute.Add(i.ToString());
                    Second.Add(i.ToString());
                }
            }

            // This order sets the column order, which must match Headers and the indices
            // SelectedTimePeriod reads.
            Time.Add(Day);
            Time.Add(Hour);
            Time.Add(Minute);
            Time.Add(Second);
        }
    }
}
