// Stand-in for Syncfusion's schedule appointment and appearance settings
// (Syncfusion.SfSchedule.XForms, not served here).
using System;
using Xamarin.Forms;

namespace Syncfusion.SfSchedule.XForms
{
    /// <summary>One entry of an SfSchedule's DataSource.</summary>
    public class ScheduleAppointment
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string Subject { get; set; }

        public string Notes { get; set; }

        /// <summary>Any object the app ties to the appointment.</summary>
        public object RecurrenceId { get; set; }
    }

    public class MonthViewSettings : BindableObject
    {
        /// <summary>At most this many appointment marks are drawn in one day cell.</summary>
        public static readonly BindableProperty AppointmentIndicatorCountProperty =
            BindableProperty.Create(nameof(AppointmentIndicatorCount), typeof(int), typeof(MonthViewSettings), 3);

        public int AppointmentIndicatorCount
        {
            get => (int)GetValue(AppointmentIndicatorCountProperty);
            set => SetValue(AppointmentIndicatorCountProperty, value);
        }
    }

    public class AppointmentStyle : BindableObject
    {
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(AppointmentStyle), Color.Default);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(AppointmentStyle), null);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(AppointmentStyle), 12d);

        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(AppointmentStyle), FontAttributes.None);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(AppointmentStyle), Color.Default);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(AppointmentStyle), 0d);

        public static readonly BindableProperty BorderCornerRadiusProperty =
            BindableProperty.Create(nameof(BorderCornerRadius), typeof(double), typeof(AppointmentStyle), 0d);

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public double BorderCornerRadius
        {
            get => (double)GetValue(BorderCornerRadiusProperty);
            set => SetValue(BorderCornerRadiusProperty, value);
        }
    }
}
