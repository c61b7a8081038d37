/*
 * Defines a question asked about equipment, exchanged as JSON under short keys and stored as a
 * SQLite row keyed by EquipmentQuestionID without auto-increment. Numeric answers can carry
 * warning and limit thresholds with a unit. The possible answers are serialised into AnswersBlob,
 * and the effective question type is derived from them rather than stored.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Interfaces;

namespace Obbezo.Xam.SM.Models.Objects
{
	public class EquipmentQuestion : IQuestion
	{
        [PrimaryKey]
		[JsonProperty("eqid")]
		public long EquipmentQuestionID { get; set; }

		[JsonProperty("pgid")]
		public long ProductGroupID { get; set; }
		[JsonProperty("siid")]
		public long StockItemID { get; set; }
		[JsonProperty("cid")]
		public long CustomerID { get; set; }
		[JsonProperty("ws")]
		public WarrantyStatus WarrantyStatus { get; set; }
		[JsonProperty("ctid")]
		public long CaseTypeID { get; set; }
		[JsonProperty("stid")]
        [Obsolete("No longer used")]
		public long ServiceTypeID { get; set; }
		[JsonProperty("sitid")]
		public long ServiceIntervalTypeID { get; set; }
		[JsonProperty("qt")]
		public string QuestionText { get; set; }
		[JsonProperty("r")]
		public bool Removed { get; set; }
		[JsonProperty("o")]
		public long Order { get; set; }
		[JsonProperty("req")]
		public bool Required { get; set; }
		[JsonProperty("tt")]
		public QuestionType TextType { get; set; }
		[JsonProperty("sm")]
		public bool SelectMany { get; set; }
		[JsonProperty("da")]
		public string DefaultAnswer { get; set; }
		/// <summary>
		/// Nullable, so an absent flag stays distinct from an explicit false.
		/// </summary>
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
        /// With no answers the stored TextType decides. Exactly two answers "Yes" then "No"
        /// (case-sensitive, in that order) give YesNo even when SelectMany is set. Any other list
        /// gives SelectMany or Selection by the flag, so ["No", "Yes"] with SelectMany false yields
        /// Selection.
        /// </summary>
        [JsonIgnore]
        public QuestionType Type {
            get
            {
                if (Answers == null || Answers.Count == 0) return TextType;
                if (Answers.Count == 2 && Answers[0].Answer == "Yes" && Answers[1].Answer == "No") return QuestionType.YesNo;
                if (SelectMany) return QuestionType.SelectMany;
                return QuestionType.Selection;
            }
        }

        /// <summary>
        /// Kept in AnswersBlob by SQLiteNetExtensions; JSON output includes both the list and the
        /// blob text.
        /// </summary>
        [TextBlob("AnswersBlob")]
		public List<EquipmentQuestionAnswer> Answers { get; set; }
        public string AnswersBlob { get; set; }
	}
}
