using Obbezo.Xam.Common.Models.Classes;
using Obbezo.Xam.SM.Models.Objects;

namespace Obbezo.Xam.SM.Models.Utilities.Misc
{
    /// <summary>
    /// The case's equipment at one sub-location.
    /// </summary>
    public class AppointmentEquipmentGroup : FilterableObservableCollection<AppointmentEquipment>
    {
        public string Sublocation { get; set; }
    }
}
