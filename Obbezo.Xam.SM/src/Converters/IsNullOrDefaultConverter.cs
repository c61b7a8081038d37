using System;
using System.Globalization;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// The opposite of NotNullOrDefaultConverter: true when the value is null, blank or its type's
    /// default.
    /// </summary>
    public class IsNullOrDefaultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !NotNullOrDefaultConverter.HasValue(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
