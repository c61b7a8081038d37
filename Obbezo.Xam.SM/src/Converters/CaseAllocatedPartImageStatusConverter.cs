using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Icon for an allocated part: what was done with it once actioned (used, kept in the vehicle, returned), else whether it is ready to use or still on its way.
    /// </summary>
    public class CaseAllocatedPartImageStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icons = MaterialIcons.Instance;
            switch (value)
            {
                case CaseAllocatedStock.Statuss.Used: return icons.CheckCircle;
                case CaseAllocatedStock.Statuss.KeptInVehicle: return icons.VanUtility;
                case CaseAllocatedStock.Statuss.ReturnToWarehouse:
                case CaseAllocatedStock.Statuss.IssueReturn: return icons.KeyboardReturn;
                case CaseAllocatedStock.Statuss.Ready: return icons.PackageVariant;
                case CaseAllocatedStock.Statuss.InTransit: return icons.Truck;
                default: return icons.ClockOutline;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
