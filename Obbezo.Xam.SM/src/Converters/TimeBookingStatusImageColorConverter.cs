/*
 * Reads IsComplete and IsEstimate from the bound AppointmentTimeBooking and returns a resource
 * colour through the shared Resource helper.
 */
using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Colour of the time booking icon: orange while running, grey for an estimate, green once ended.
    /// </summary>
    public class TimeBookingStatusImageColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var booking = value as AppointmentTimeBooking;
            // A null or non-booking value also gets orange, the running colour.
            if (booking == null || !booking.IsComplete)
                return AppointmentStatusImageColorConverter.Resource("ObbezoOrange", Color.Orange);
            // IsEstimate is checked only for complete bookings, so an incomplete estimate still
            // shows orange.
            return booking.IsEstimate
                ? AppointmentStatusImageColorConverter.Resource("ObbezoGrey", Color.Gray)
                : AppointmentStatusImageColorConverter.Resource("ObbezoGreen", Color.Green);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
