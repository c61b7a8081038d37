/*
 * Turns a list selection event argument into the selected item for one-way bindings only.
 */
using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Helpers
{
    public class SelectedItemEventArgsToSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not SelectedItemChangedEventArgs, null included, throws here.
            return (value as SelectedItemChangedEventArgs).SelectedItem;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
