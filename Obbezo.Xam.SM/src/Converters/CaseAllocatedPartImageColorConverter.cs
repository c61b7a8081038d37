/*
 * Chooses green or orange for an allocated part's status. Both colours are looked up through
 * AppointmentStatusImageColorConverter.Resource, with fixed colours used when the resource keys
 * are missing.
 */
using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Colour of the allocated part icon: green once actioned or ready, orange while it cannot yet be used.
    /// </summary>
    public class CaseAllocatedPartImageColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // These five statuses fall through to one shared green return.
                case CaseAllocatedStock.Statuss.Used:
                case CaseAllocatedStock.Statuss.KeptInVehicle:
                case CaseAllocatedStock.Statuss.ReturnToWarehouse:
                case CaseAllocatedStock.Statuss.IssueReturn:
                case CaseAllocatedStock.Statuss.Ready: return AppointmentStatusImageColorConverter.Resource("ObbezoGreen", Color.Green);
                // InTransit, any status not listed above, and null or non-status values get
                // orange.
                default: return AppointmentStatusImageColorConverter.Resource("ObbezoOrange", Color.Orange);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
