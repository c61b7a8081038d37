/*
 * One appointment question and its possible answers. It is stored as a SQLite row and filled from
 * JSON that uses short property keys. Optional filter IDs and nullable warning and limit settings
 * travel with the question text. The answers list is saved as a text blob column, and the computed
 * Type uses those answers and SelectMany to decide what kind of question it is.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Interfaces;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects
{
    public class AppointmentQuestion : IQuestion
    {
        /// <summary>
        /// The primary key is not auto-incremented, so the ID comes from the incoming JSon "aqid"
        /// value.
        /// </summary>
        [PrimaryKey, JsonProperty("aqid")]
        public long AppointmentQuestionID { get; set; }
        [JsonProperty("at")]
        public AppointmentType AppointmentType { get; set; }
        [JsonProperty("alid")]
        public long? AppointmentLabelID { get; set; }
        [JsonProperty("cid")]
        public long? CustomerID { get; set; }
        [JsonProperty("ctid")]
        public long? CaseTypeID { get; set; }
        [JsonProperty("qt")]
        public string QuestionText { get; set; }
        [JsonProperty("r")]
        public bool Removed { get; set; }
        [JsonProperty("o")]
        public long Order { get; set; }
        [JsonProperty("req")]
        public bool Required { get; set; }
        [JsonProperty("sm")]
        public bool SelectMany { get; set; }
        [JsonProperty("da")]
        public string DefaultAnswer { get; set; }
        [JsonProperty("tt")]
        public QuestionType TextType { get; set; }
        [JsonProperty("uws")]
        public bool? UseWarnings { get; set; }
        [JsonProperty("uls")]
        public bool? UseLimits { get; set; }
        [JsonProperty("uw")]
        public decimal? UpperWarning { get; set; }
        [JsonProperty("uwt")]
        public string UpperWarningText { get; set; }
        [JsonProperty("lw")]
        public decimal? LowerWarning { get; set; }
        [JsonProperty("lwt")]
        public string LowerWarningText { get; set; }
        [JsonProperty("ul")]
        public decimal? UpperLimit { get; set; }
        [JsonProperty("ll")]
        public decimal? LowerLimit { get; set; }
        [JsonProperty("u")]
        public string Unit { get; set; }
        /// <summary>
        /// The value is computed each time it is read, so it is never serialised or sent.
        /// </summary>
        [JsonIgnore]
        public QuestionType Type
        {
            get
            {
                // With no answers, the stored TextType decides the kind of question.
                if (Answers.Count == 0)
                {
                    return TextType;
                }
                else if (Answers.Count == 2 &
                        Answers[0].Answer == "Yes" && Answers[1].Answer == "No")
                {
                    return QuestionType.YesNo;
                }
                else if (SelectMany)
                {
                    return QuestionType.SelectMany;
                }
                else
                {
                    return QuestionType.Selection;
                }
            }
        }
        /// <summary>
        /// SQLite-Net Extensions serialises this list into the AnswersBlob text column on write and
        /// rebuilds it on read.
        /// </summary>
        [TextBlob("AnswersBlob")]
        public List<AppointmentQuestionAnswer> Answers { get; set; }
        public string AnswersBlob { get; set; }
    }
}
