/*
 * Describes a note for display: text, status text, user, optional time, editability and a settable
 * read flag.
 */
using System;

namespace Obbezo.Xam.SM.Models.Interfaces
{
    public interface INote
    {
        string StatusText { get; }
        bool Read { get; set; }
        string Note { get; }
        bool CanEdit { get; }

        DateTime? Time { get; }
        string User { get; }
    }
}
