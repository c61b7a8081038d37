using System;
using Obbezo.Xam.SM.Models.Interfaces;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// A note shown with a case: the customer or location note, or one of the equipment notes
    /// stored inside the case. It is listed with the tracking notes under its heading and is
    /// never edited on the device.
    /// </summary>
    public class CaseNote : INote
    {
        public string Heading { get; set; }

        public string Note { get; set; }

        public bool Read { get; set; }

        public string StatusText => Heading;

        public bool CanEdit => false;

        public DateTime? Time => null;

        public string User => null;
    }
}
