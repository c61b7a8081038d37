/*
 * Holds a title, question and list of items; the current selection is kept as one string, and the
 * callback is also passed one string.
 */
using System;
using System.Collections.Generic;

namespace Obbezo.Xam.Common.Models.Classes
{
    public class MessagingServiceMultiSelect
    {
        public string Title { get; set; }
        public string Question { get; set; }        
        public string SelectedItems { get; set; }
        public List<string> Items { get; set; }        
        public Action<string> OnCompleted { get; set; }
    }
}
