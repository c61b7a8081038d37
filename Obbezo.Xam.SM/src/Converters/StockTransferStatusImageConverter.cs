using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Icon for a stock transfer: a truck once despatched, a tick once received, a clock before it leaves.
    /// </summary>
    public class StockTransferStatusImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icons = MaterialIcons.Instance;
            switch (value)
            {
                case StockTransfer.Statuses.Despatched: return icons.Truck;
                case StockTransfer.Statuses.Received: return icons.CheckCircle;
                default: return icons.ClockOutline;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
