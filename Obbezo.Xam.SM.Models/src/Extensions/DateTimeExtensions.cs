using System;
using System.Globalization;

namespace Obbezo.Xam.SM.Models.Extensions
{
    /// <summary>
    /// The date formats used for dates kept in settings (mobile) and sent to the server.
    /// </summary>
    public static class DateTimeExtensions
    {
        public const string MobileDateTimeFormat = "dd/MM/yy HH:mm:ss";
        public const string ServerDateTimeFormat = "yyyy-MM-ddTHH:mm:ss";

        public static bool TryParseExactMobile(string value, out DateTime result)
        {
            return DateTime.TryParseExact(value, MobileDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
        }

        public static bool TryParseExactServer(string value, out DateTime result)
        {
            return DateTime.TryParseExact(value, ServerDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
        }
    }
}
