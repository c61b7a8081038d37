// Stand-in for App Center Analytics (usage reporting service, not reachable here): each tracked
// event is written as one line to standard error.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var details = properties == null || properties.Count == 0
                ? string.Empty
                : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            Console.Error.WriteLine($"[Analytics] {name}{details}");
        }
    }
}
