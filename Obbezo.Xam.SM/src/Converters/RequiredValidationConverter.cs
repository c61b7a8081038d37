using System;
using System.Globalization;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Image for a required question: nothing once it has an answer, the red cross while it has
    /// none.
    /// </summary>
    public class RequiredValidationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool hasAnswer && hasAnswer ? null : ImageSource.FromFile("cross.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
