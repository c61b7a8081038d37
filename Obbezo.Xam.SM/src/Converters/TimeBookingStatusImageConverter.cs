using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Icon for a time booking: a timer while running, a pencil for an estimate, a tick once ended.
    /// </summary>
    public class TimeBookingStatusImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var booking = value as AppointmentTimeBooking;
            if (booking == null)
                return "";
            var icons = MaterialIcons.Instance;
            if (!booking.IsComplete)
                return icons.Timer;
            return booking.IsEstimate ? icons.Pencil : icons.CheckCircle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
