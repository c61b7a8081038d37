namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// Asks the open case to show one of its pages; the page that acts on it sets Handled.
    /// </summary>
    public class CaseNavigationRequest
    {
        public CaseNavigationRequest(MenuType page, long appointmentID)
        {
            Page = page;
            AppointmentID = appointmentID;
        }

        public MenuType Page { get; }

        public long AppointmentID { get; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// One straight segment of a signature, from (mx, my) to (lx, ly), in the signature's own
    /// coordinates.
    /// </summary>
    public class SignatureLine
    {
        public double mx { get; set; }
        public double my { get; set; }
        public double lx { get; set; }
        public double ly { get; set; }
    }
}
