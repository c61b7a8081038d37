/*
 * Small helpers for date and time values: trimming seconds from a time, turning a duration into
 * short text such as "1d 2h 5m", and cancelling a token source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Obbezo.Xam.SM.Models.Extensions
{
    public static class Extensions
    {
        public static DateTime? RemoveSeconds(this DateTime? dt)
        {
            // A null input stays null. Otherwise the value goes to the non-nullable overload
            // below.
            if (!(dt.HasValue))
                return null;
            return RemoveSeconds(dt.Value);
        }

        public static DateTime RemoveSeconds(this DateTime dt)
        {
            // Seconds and sub-second parts are dropped, so 10:42:59.900 becomes 10:42:00. The new
            // value is built from its parts, so its Kind becomes Unspecified.
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
        }

        /// <summary>
        /// Only non-zero day, hour and minute parts are listed, joined by spaces, and seconds are
        /// never shown. For example, 1 day 0 h 5 m 30 s gives "1d 5m". A duration under one minute
        /// gives "0h", and any negative duration gives "Invalid".
        /// </summary>
        public static string ToDisplayFormat(this TimeSpan ts, bool showHoursIfEmpty = true)
        {
            //https://stackoverflow.com/questions/22633/timespan-to-string-formatting
            if (ts.TotalHours < 0)
                return "Invalid";
            var lst = new List<string>();
            if (ts.Days > 0)
            {
                lst.Add("{0:%d}d");
            }
            if (ts.Hours > 0)
            {
                lst.Add("{0:%h}h");
            }
            if (ts.Minutes > 0)
            {
                lst.Add("{0:%m}m");
            }
            if (lst.Count == 0)
            {
                lst.Add("{0:%h}h");
            }
            return string.Format(string.Join(" ", lst.ToArray()), ts);
        }

        //extension to call cancel with background task continuations:
        //https://stackoverflow.com/questions/33434154/what-are-the-recommended-ways-to-cancelasync-c-sharp
        public static void CancelWithBackgroundContinuations(this CancellationTokenSource cancellationTokenSource)
        {
            cancellationTokenSource.Cancel();
        }

    }
}
