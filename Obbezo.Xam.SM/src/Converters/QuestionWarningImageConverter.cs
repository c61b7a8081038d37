using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Warning icon for an answer outside its question's limits: an up arrow above, a down arrow below, nothing within.
    /// </summary>
    public class QuestionWarningImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icons = MaterialIcons.Instance;
            switch (value)
            {
                case WarningStates.Upper: return icons.ArrowUpBold;
                case WarningStates.Lower: return icons.ArrowDownBold;
                default: return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
