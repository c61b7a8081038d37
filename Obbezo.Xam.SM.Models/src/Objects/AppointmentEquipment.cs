using System;
using Obbezo.Xam.SM.Models.Objects.Interfaces;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// A piece of equipment on the case, seen from one appointment: its report state is that of
    /// the report made on this appointment.
    /// </summary>
    public class AppointmentEquipment : ISearchable<AppointmentEquipment>
    {
        public enum EquipmentReportStatus
        {
            NoReport,
            Incomplete,
            FurtherReviewRequired,
            Complete
        }

        public long AppointmentID { get; set; }

        public string CaseNumber { get; set; }

        public long SiSMCaseID { get; set; }

        public CaseEquipment Equipment { get; set; }

        /// <summary>
        /// The equipment's latest report on this appointment that has not failed, or null.
        /// </summary>
        public EquipmentQuestionResponse GetReportForThisAppointment()
        {
            return Equipment?.GetActiveReport(AppointmentID);
        }

        public EquipmentReportStatus Status
        {
            get
            {
                var report = GetReportForThisAppointment();
                if (report == null)
                {
                    var failed = Equipment?.EquipmentQuestionResponses?.Exists(c => c.ObbezoAppointmentID == AppointmentID && c.Failed) ?? false;
                    return failed ? EquipmentReportStatus.FurtherReviewRequired : EquipmentReportStatus.NoReport;
                }
                return report.PartiallyCompleted ? EquipmentReportStatus.Incomplete : EquipmentReportStatus.Complete;
            }
        }

        /// <summary>
        /// True until a finished report exists for this appointment.
        /// </summary>
        public bool HasNoReport => Status != EquipmentReportStatus.Complete;

        public Func<AppointmentEquipment, string, bool> SearchFunction => (item, filter) => Equipment?.SearchFunction(Equipment, filter) ?? false;
    }
}
