/*
 * Returns a MaterialIcons glyph for a stock item's ObbezoTraceableType.
 */
using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Icon for how a stock item is traced: serial numbers, batches, or not traced at all.
    /// </summary>
    public class StockItemTypeImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icons = MaterialIcons.Instance;
            switch (value)
            {
                case StockItem.ObbezoTraceableType.Serial: return icons.Barcode;
                case StockItem.ObbezoTraceableType.Batch: return icons.PackageVariant;
                // Every other value, null included, gets the closed package icon.
                default: return icons.PackageVariantClosed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
