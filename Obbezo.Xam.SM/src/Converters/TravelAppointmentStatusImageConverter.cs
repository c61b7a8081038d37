using System;
using System.Globalization;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Turns a travel appointment's IsOutbound into the truck icon's RotationY: outbound faces
    /// forward (0), the return leg is mirrored (180).
    /// </summary>
    public class TravelAppointmentStatusImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isOutbound && !isOutbound ? 180d : 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
