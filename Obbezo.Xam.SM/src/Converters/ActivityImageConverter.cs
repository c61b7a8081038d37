using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects.Activities;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Icon for the kind of activity the user is on: travel out or back, work, or a break.
    /// </summary>
    public class ActivityImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icons = MaterialIcons.Instance;
            switch (value)
            {
                case ActivityTypes.TravelTo:
                case ActivityTypes.TravelFrom: return icons.VanUtility;
                case ActivityTypes.Work: return icons.Wrench;
                case ActivityTypes.Break: return icons.Coffee;
                default: return icons.ClockOutline;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
