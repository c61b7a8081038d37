using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Icon for an appointment's progress: a clock while not started, a timer while attending, a tick when complete.
    /// </summary>
    public class AppointmentStatusImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icons = MaterialIcons.Instance;
            switch (value)
            {
                case CaseAppointment.Status.Attending: return icons.Timer;
                case CaseAppointment.Status.Complete: return icons.CheckCircle;
                case CaseAppointment.Status.NotStarted: return icons.ClockOutline;
                default: return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
