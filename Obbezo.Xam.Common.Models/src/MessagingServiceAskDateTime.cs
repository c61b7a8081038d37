/*
 * Holds a title, an optional DateTime and a callback that is passed a nullable DateTime.
 */
using System;

namespace Obbezo.Xam.Common.Models.Classes
{
    public class MessagingServiceAskDateTime
    {
        public string Title { get; set; }
        public DateTime? DateTime { get; set; }
        public Action<DateTime?> OnCompleted { get; set; }

    }
}
