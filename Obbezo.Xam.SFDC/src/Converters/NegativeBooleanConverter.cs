/*
 * Flips a bool for Xamarin.Forms bindings in both directions, so true shows as false; a null or
 * non-bool value makes the cast throw.
 */
using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Converters
{
    public class NegativeBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
