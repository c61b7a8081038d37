using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Form field for a date and time: a title over a date picker and a time picker, bound two-way
    /// to Time. Time stays null until one of the pickers is changed; picking then sets the date
    /// and the time of day together.
    /// </summary>
    public class FormDateTimeEntry : ServiceControlHeading
    {
        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(DateTime?), typeof(FormDateTimeEntry), null, BindingMode.TwoWay, propertyChanged: TimeChanged);

        private readonly DatePicker _datePicker;
        private readonly TimePicker _timePicker;
        private bool _updating;

        public FormDateTimeEntry()
        {
            _datePicker = new DatePicker { Format = "dd/MM/yyyy", HorizontalOptions = LayoutOptions.FillAndExpand };
            _timePicker = new TimePicker { Format = "HH:mm", HorizontalOptions = LayoutOptions.FillAndExpand };
            ShowTime(null);
            _datePicker.DateSelected += (sender, e) => PickersChanged();
            _timePicker.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                    PickersChanged();
            };
            ContainerContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { _datePicker, _timePicker }
            };
        }

        public DateTime? Time
        {
            get { return (DateTime?)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }

        private void PickersChanged()
        {
            if (_updating)
                return;

            Time = _datePicker.Date.Date + _timePicker.Time;
        }

        private void ShowTime(DateTime? time)
        {
            _updating = true;
            var shown = time ?? DateTime.Now;
            _datePicker.Date = shown.Date;
            _timePicker.Time = new TimeSpan(shown.Hour, shown.Minute, 0);
            _updating = false;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(Title))
            {
                // Names the two pickers after the field, e.g. "Start At date" and "Start At time".
                _datePicker.StyleId = Title + " date";
                _timePicker.StyleId = Title + " time";
            }
        }

        static void TimeChanged(BindableObject bindable, object oldVal, object newVal)
        {
            (bindable as FormDateTimeEntry).ShowTime((DateTime?)newVal);
        }
    }
}
