/*
 * One possible answer to an appointment question, linked to it through AppointmentQuestionID as a
 * foreign key.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace Obbezo.Xam.SM.Models.Objects
{
    public class AppointmentQuestionAnswer
    {
        /// <summary>
        /// Because the key is AutoIncrement, SQLite assigns this ID when the row is inserted.
        /// </summary>
        [AutoIncrement, PrimaryKey, JsonProperty("aqaid")]
        public long AppointmentQuestionAnswerID { get; set; }
        [JsonProperty("aid")]
        [ForeignKey(typeof(AppointmentQuestion))]
        public long AppointmentQuestionID { get; set; }
        [JsonProperty("a")]
        public string Answer { get; set; }
        [JsonIgnore]
        [ManyToOne(ReadOnly = true)] // ManyToOne needed to discover foreigh key attribute
        public AppointmentQuestion AppointmentQuestion { get; set; }
    }
}
