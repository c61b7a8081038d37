/*
 * Holds a title, an optional TimeSpan and a callback that is passed a nullable TimeSpan.
 */
using System;

namespace Obbezo.Xam.Common.Models.Classes
{
    public class MessagingServiceAskTimePeriod
    {
        public string Title { get; set; }
        public TimeSpan? TimePeriod { get; set; }
        public Action<TimeSpan?> OnCompleted { get; set; }
    }
}
