// Stand-in for Syncfusion's SfSchedule (Syncfusion.SfSchedule.XForms, not served here): a month
// calendar of the appointments in DataSource. It shows one month at a time; each time the month
// changes, VisibleDates holds that month's days and VisibleDatesChangedEvent is raised. When it is
// first laid out it shows the current month.
// For the console platform: RaiseVisibleDatesChanged(day) moves to the month of day;
// RaiseMonthInlineAppointmentTapped(appointment) is a tap on an appointment of the day's list.
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfSchedule.XForms
{
    public enum ScheduleView
    {
        MonthView,
    }

    public class VisibleDatesChangedEventArgs : EventArgs
    {
        internal VisibleDatesChangedEventArgs(List<DateTime> dates)
        {
            visibleDates = dates;
        }

        /// <summary>The days shown, first to last.</summary>
        public List<DateTime> visibleDates { get; }
    }

    public class MonthInlineAppointmentTappedEventArgs : EventArgs
    {
        internal MonthInlineAppointmentTappedEventArgs(object appointment)
        {
            Appointment = appointment;
        }

        /// <summary>The tapped item of DataSource.</summary>
        public object Appointment { get; }
    }

    public class SfSchedule : View
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfSchedule), null);

        public static readonly BindableProperty ScheduleViewProperty =
            BindableProperty.Create(nameof(ScheduleView), typeof(ScheduleView), typeof(SfSchedule), ScheduleView.MonthView);

        /// <summary>When true a tapped day lists its appointments under the month.</summary>
        public static readonly BindableProperty ShowAppointmentsInlineProperty =
            BindableProperty.Create(nameof(ShowAppointmentsInline), typeof(bool), typeof(SfSchedule), false);

        public static readonly BindableProperty MonthViewSettingsProperty =
            BindableProperty.Create(nameof(MonthViewSettings), typeof(MonthViewSettings), typeof(SfSchedule), null,
                defaultValueCreator: b => new MonthViewSettings());

        public static readonly BindableProperty AppointmentStyleProperty =
            BindableProperty.Create(nameof(AppointmentStyle), typeof(AppointmentStyle), typeof(SfSchedule), null,
                defaultValueCreator: b => new AppointmentStyle());

        public event EventHandler<VisibleDatesChangedEventArgs> VisibleDatesChangedEvent;

        public event EventHandler<MonthInlineAppointmentTappedEventArgs> MonthInlineAppointmentTapped;

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public ScheduleView ScheduleView
        {
            get => (ScheduleView)GetValue(ScheduleViewProperty);
            set => SetValue(ScheduleViewProperty, value);
        }

        public bool ShowAppointmentsInline
        {
            get => (bool)GetValue(ShowAppointmentsInlineProperty);
            set => SetValue(ShowAppointmentsInlineProperty, value);
        }

        public MonthViewSettings MonthViewSettings
        {
            get => (MonthViewSettings)GetValue(MonthViewSettingsProperty);
            set => SetValue(MonthViewSettingsProperty, value);
        }

        public AppointmentStyle AppointmentStyle
        {
            get => (AppointmentStyle)GetValue(AppointmentStyleProperty);
            set => SetValue(AppointmentStyleProperty, value);
        }

        /// <summary>The days of the month shown; empty until a month is shown.</summary>
        public List<DateTime> VisibleDates { get; private set; } = new List<DateTime>();

        /// <summary>Shows the month of day and raises VisibleDatesChangedEvent.</summary>
        public void RaiseVisibleDatesChanged(DateTime day)
        {
            var first = new DateTime(day.Year, day.Month, 1);
            var dates = new List<DateTime>();
            for (var date = first; date.Month == first.Month; date = date.AddDays(1))
                dates.Add(date);
            VisibleDates = dates;
            VisibleDatesChangedEvent?.Invoke(this, new VisibleDatesChangedEventArgs(new List<DateTime>(dates)));
        }

        /// <summary>A tap on appointment, an item of DataSource, in a day's inline list.</summary>
        public void RaiseMonthInlineAppointmentTapped(object appointment)
        {
            MonthInlineAppointmentTapped?.Invoke(this, new MonthInlineAppointmentTappedEventArgs(appointment));
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (VisibleDates.Count == 0 && width > 0 && height > 0)
                RaiseVisibleDatesChanged(DateTime.Today);
        }
    }
}
