using System;
using Obbezo.Xam.Common.Models.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure.Responses
{
    /// <summary>
    /// The earlier visits of one case in an equipment's history.
    /// </summary>
    public class AppointmentHistoryGroup : FilterableObservableCollection<AppointmentHistory>
    {
        public AppointmentHistoryGroup(string caseNumber)
        {
            CaseNumber = caseNumber;
        }

        public string CaseNumber { get; }
    }

    /// <summary>
    /// The customer's equipment at one location.
    /// </summary>
    public class EquipmentGroup : FilterableObservableCollection<CaseEquipment>
    {
        public string LocationFull { get; set; }
    }

    /// <summary>
    /// An equipment report in the report list, with whether it was made on this appointment and
    /// may be changed.
    /// </summary>
    public class EquipmentQuestionResponseViewModel : ISearchable<EquipmentQuestionResponseViewModel>
    {
        public EquipmentQuestionResponse EquipmentQuestionResponse { get; set; }

        public bool ThisAppointment { get; set; }

        public bool ReadOnly { get; set; }

        public Func<EquipmentQuestionResponseViewModel, string, bool> SearchFunction => (item, filter) =>
            string.IsNullOrEmpty(filter)
            || (EquipmentQuestionResponse?.UpdatedDate?.ToString("g").IndexOf(filter, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
    }

    /// <summary>
    /// The reports of this appointment, or those of earlier ones.
    /// </summary>
    public class EquipmentQuestionResponseViewModelGroup : FilterableObservableCollection<EquipmentQuestionResponseViewModel>
    {
        public bool ThisAppointment { get; set; }

        public string Heading => ThisAppointment ? "This Appointment" : "Previous Appointments";
    }
}
