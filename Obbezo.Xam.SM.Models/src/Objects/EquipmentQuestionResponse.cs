/*
 * Stores one set of answers to a workflow's questions for a piece of case equipment, both as an
 * SQLite row and as compact JSON with short property names. Foreign keys tie the row to a case, an
 * appointment and a case-equipment record, whose navigation properties are read-only and left out
 * of JSON, while the answer list is read and inserted along with the row. Computed properties
 * derive a typed report status, a failed flag and whether required or optional answers are still
 * blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects
{
    public class EquipmentQuestionResponse
    {
        [JsonProperty(PropertyName = "eqrid"), PrimaryKey, AutoIncrement]
        public int EquipmentQuestionResponseID { get; set; }

        [JsonProperty(PropertyName = "cid"), ForeignKey(typeof(CaseModel))]
        public long SiSMCaseID { get; set; }

        [JsonProperty(PropertyName = "aid"), ForeignKey(typeof(WorkAppointment))]
        public long ObbezoAppointmentID { get; set; }

        [JsonProperty(PropertyName = "wfid")]
        public long WorkflowID { get; set; }

        [JsonProperty(PropertyName = "QAs"), OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        //This is the answers to the Questions on the Workflow Item
        public List<QIDandA> QuestionsIDsAndAnswers { get; set; }

        [JsonProperty(PropertyName = "eqid")]
        public long EquipmentID { get; set; }

        [JsonProperty(PropertyName = "pc")]
        public bool PartiallyCompleted { get; set; }

        [JsonProperty(PropertyName = "ud")]
        public DateTime? UpdatedDate { get; set; }

        [JsonProperty(PropertyName = "rs")]
        public long? ReportStatus { get; set; }

        /// <summary>
        /// A null ReportStatus reads as the enum member with value 0; the long is narrowed to int
        /// before the enum cast, and the setter stores the enum value back as a long.
        /// </summary>
        [JsonIgnore]
        public Equipment.ReportStatuses ReportStatusE { get => (Equipment.ReportStatuses)(int)ReportStatus.GetValueOrDefault(); set => ReportStatus = (long)value; }

        [JsonProperty(PropertyName = "ecid"), ForeignKey(typeof(CaseEquipment))]
        public long ObbezoEquipmentCaseID { get; set; }

        [JsonProperty(PropertyName = "g")]
        public string Guid { get; set; }

        [JsonIgnore, ManyToOne(CascadeOperations = CascadeOperation.None, ReadOnly = true)]
        public CaseEquipment ObbezoEquipmentCase { get; set; }

        [JsonIgnore, ManyToOne(CascadeOperations = CascadeOperation.None, ReadOnly = true)]
        public WorkAppointment WorkAppointment { get; set; }

        [JsonIgnore, ManyToOne(CascadeOperations = CascadeOperation.None, ReadOnly = true)]
        public CaseModel SiSMCase { get; set; }

        /// <summary>
        /// Compares the raw stored value, so a null status never counts as failed.
        /// </summary>
        [JsonIgnore]
        public bool Failed { get => ReportStatus == 1; }

        [JsonIgnore]
        public bool IsMissingOptionalQuestions
        {
            get
            {
                // An answer counts as missing when it is null or empty; the answer list must be
                // non-null, as Where throws on a null source.
                return QuestionsIDsAndAnswers
                    .Where(a => string.IsNullOrEmpty(a.Answer) && a.Required == false)
                    .Any();
            }
        }

        [JsonIgnore]
        public bool IsMissingMandatoryQuestions
        {
            get
            {
                // Same test as the optional case but for required answers, so both flags can be
                // true at once.
                return QuestionsIDsAndAnswers
                    .Where(a => string.IsNullOrEmpty(a.Answer) && a.Required)
                    .Any();
            }
        }
    }
}
