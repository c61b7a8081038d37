/*
 * Picks one of three resource colours for an equipment report status through the shared Resource
 * helper, with fixed colours if the resources are missing.
 */
using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Colour of the equipment report icon: green when complete, red when it needs further review, orange otherwise.
    /// </summary>
    public class EquipmentImageColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case AppointmentEquipment.EquipmentReportStatus.Complete: return AppointmentStatusImageColorConverter.Resource("ObbezoGreen", Color.Green);
                case AppointmentEquipment.EquipmentReportStatus.FurtherReviewRequired: return AppointmentStatusImageColorConverter.Resource("ObbezoRed", Color.Red);
                // Incomplete and any value not matched above, null included, get orange.
                default: return AppointmentStatusImageColorConverter.Resource("ObbezoOrange", Color.Orange);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
