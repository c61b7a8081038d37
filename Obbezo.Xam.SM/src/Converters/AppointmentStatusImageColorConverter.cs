/*
 * Maps an appointment status to a colour looked up by key in the application resources, falling
 * back to a fixed colour. The converters for parts, equipment and time bookings reuse its Resource
 * helper.
 */
using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Colour of the appointment progress icon: orange while attending, green when complete, grey before it starts.
    /// </summary>
    public class AppointmentStatusImageColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case CaseAppointment.Status.Attending: return Resource("ObbezoOrange", Color.Orange);
                case CaseAppointment.Status.Complete: return Resource("ObbezoGreen", Color.Green);
                // NotStarted and any other value, null included, fall here.
                default: return Resource("ObbezoGrey", Color.Gray);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        internal static Color Resource(string key, Color fallback)
        {
            // The fallback is used when there is no running Application, the key is missing, or
            // the resource found is not a Color.
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var colour) && colour is Color c ? c : fallback;
        }
    }
}
