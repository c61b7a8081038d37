namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// A note shown with a case: the customer or location note, or one of the equipment notes
    /// stored inside the case.
    /// </summary>
    public class CaseNote
    {
        public string Heading { get; set; }

        public string Note { get; set; }

        public bool Read { get; set; }
    }
}
