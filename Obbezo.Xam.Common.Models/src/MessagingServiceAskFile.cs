/*
 * Holds a title and a callback that is passed a string.
 */
using System;

namespace Obbezo.Xam.Common.Models.Classes
{
    public class MessagingServiceAskFile
    {
        public string Title { get; set; }
        public Action<string> OnCompleted { get; set; }
    }
}
