/*
 * Converts the bound value to an int and picks the matching numbered circle glyph from
 * MaterialIcons.
 */
using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Shows a count as a numbered circle icon: 1 to 9 get their own circle, anything above 9 the
    /// "9+" circle, and 0 or less nothing.
    /// </summary>
    public class NumberCircleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int number;
            try
            {
                // Convert.ToInt32 parses strings with the invariant culture and rounds fractions
                // to the nearest even number, so 2.5 gives 2 and 3.5 gives 4. Null gives 0. Input
                // it cannot convert, or a value too large for an int, throws, and the catch turns
                // that into an empty string.
                number = System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return "";
            }

            var icons = MaterialIcons.Instance;
            switch (number)
            {
                case 1: return icons.Numeric1Circle;
                case 2: return icons.Numeric2Circle;
                case 3: return icons.Numeric3Circle;
                case 4: return icons.Numeric4Circle;
                case 5: return icons.Numeric5Circle;
                case 6: return icons.Numeric6Circle;
                case 7: return icons.Numeric7Circle;
                case 8: return icons.Numeric8Circle;
                case 9: return icons.Numeric9Circle;
                // Example: 12 gives the 9+ circle, while 0 and -3 give an empty string, the same
                // as unconvertible input.
                default: return number > 9 ? icons.Numeric9PlusCircle : "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
