using System;
using System.Globalization;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// True when the value holds something: not null, not a blank string and not the default of
    /// its value type (0, false, DateTime.MinValue...). Used to hide views whose data is empty.
    /// </summary>
    public class NotNullOrDefaultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return HasValue(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        internal static bool HasValue(object value)
        {
            if (value == null)
                return false;

            if (value is string text)
                return !string.IsNullOrWhiteSpace(text);

            var type = value.GetType();
            if (type.IsValueType)
                return !value.Equals(Activator.CreateInstance(type));

            return true;
        }
    }
}
