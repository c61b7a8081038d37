/*
 * Stores an appointment question answer locally, keyed to its appointment and question, and gives
 * the shared answer logic its question and choices through the loaded relation.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Interfaces;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// The engineer's answer to one appointment question.
    /// </summary>
    public class AppointmentQuestionResponse : QuestionAnswer
    {
        [PrimaryKey, AutoIncrement]
        public long AppointmentQuestionResponseID { get; set; }

        [ForeignKey(typeof(WorkAppointment))]
        public long AppointmentID { get; set; }

        [ForeignKey(typeof(AppointmentQuestion))]
        public long AppointmentQuestionID { get; set; }

        /// <summary>
        /// Filled only when read with children and never written back, so AppointmentQuestionID
        /// alone carries the link.
        /// </summary>
        [JsonIgnore]
        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        public AppointmentQuestion AppointmentQuestion { get; set; }

        [Ignore, JsonIgnore]
        public override IQuestion Question => AppointmentQuestion;

        /// <summary>
        /// Answer texts in stored order; empty when the question or its answers are not loaded.
        /// </summary>
        [Ignore, JsonIgnore]
        public override IList<string> PossibleAnswers => AppointmentQuestion?.Answers?.Select(c => c.Answer).ToList() ?? new List<string>();
    }
}
