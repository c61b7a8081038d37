/*
 * Standalone extension helpers: an uppercase-hex MD5 of a string, a position search in any
 * sequence, forwarding task faults to MessagingService, and a case-insensitive match against
 * several strings.
 */
using System;
using System.Collections;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using FormsToolkit;

namespace Obbezo.Xam.Common.Models.Classes
{
    public static class Extensions
    {
        public static string CalculateMD5Hash(this string input)
        {
            var md5 = MD5.Create();
            // ASCII encoding replaces each non-ASCII character with '?'.
            var inputBytes = Encoding.ASCII.GetBytes(input);
            var hash = md5.ComputeHash(inputBytes);
            var sb = new StringBuilder();
            for (var i = 0; i < hash.Length; i++)
            {
                // X2 writes two uppercase hex digits per byte (10 becomes "0A"), giving 32
                // characters.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        public static int IndexOf(this IEnumerable self, object obj)
        {
            var result = -1;
            var enumerator = self.GetEnumerator();
            var counter = 0;
            while (enumerator.MoveNext())
            {
                // == on object compares references, so only the same instance matches; -1 is
                // returned when none does.
                if (enumerator.Current == obj)
                {
                    result = counter;
                    break;
                }

                counter++;
            }
            return result;
        }

        public static Task LogExceptions(this Task task)
        {
            // Runs only if the task faults: each flattened inner exception is sent as an
            // "Exception" message, then the AggregateException is rethrown so the returned task
            // faults too.
            return task.ContinueWith(t =>
                {
                    foreach (var e in t.Exception.Flatten().InnerExceptions)
                    {
                        MessagingService.Current.SendMessage("Exception", e);
                    }
                    throw t.Exception;
                },
                TaskContinuationOptions.OnlyOnFaulted);
        }

        public static bool ContainedByCaseInsensitive(this string filter, params string[] items)
        {
            foreach (var item in items)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    // Null or empty items are skipped; an empty filter matches any non-empty item.
                    if (item.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
