/*
 * Returns a MaterialIcons glyph for an equipment report status. EquipmentImageColorConverter
 * colours the same status, so the two converters are meant to be bound together.
 */
using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Icon for an equipment item's report on this visit: none yet, incomplete, needing further review, or complete.
    /// </summary>
    public class EquipmentImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icons = MaterialIcons.Instance;
            switch (value)
            {
                case AppointmentEquipment.EquipmentReportStatus.Complete: return icons.CheckCircle;
                case AppointmentEquipment.EquipmentReportStatus.Incomplete: return icons.ProgressAlert;
                case AppointmentEquipment.EquipmentReportStatus.FurtherReviewRequired: return icons.AlertCircle;
                // Any value not matched above, null included, gets the help circle.
                default: return icons.HelpCircleOutline;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
