/*
 * Holds a title, question, input kind and current value, with a Validate predicate over a string
 * and a callback that is passed a string.
 */
using System;

namespace Obbezo.Xam.Common.Models.Classes
{
    public class MessagingServiceAskInput
    {
        public string Title { get; set; }
        public string Question { get; set; }
        public InputType InputType { get; set; }
        public string CurrentValue { get; set; }
        public Func<string, bool> Validate { get; set; }
        public Action<string> OnCompleted { get; set; }
    }
}
