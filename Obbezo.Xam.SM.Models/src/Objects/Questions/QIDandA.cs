using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Interfaces;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// The answer to one equipment question in an equipment report. In a workflow report it also
    /// names the workflow item, and grid item, it was asked under.
    /// </summary>
    public class QIDandA : QuestionAnswer
    {
        private bool _inactive;

        [PrimaryKey, AutoIncrement, JsonIgnore]
        public long QIDandAID { get; set; }

        [ForeignKey(typeof(EquipmentQuestionResponse)), JsonIgnore]
        public int EquipmentQuestionResponseID { get; set; }

        [ForeignKey(typeof(EquipmentQuestion))]
        public long QuestionID { get; set; }

        public long? WorkflowItemID { get; set; }

        public long? WorkflowGridItemID { get; set; }

        /// <summary>
        /// Set when the workflow's conditions hide the question, so it needs no answer.
        /// </summary>
        public bool Inactive
        {
            get => _inactive;
            set => SetProperty(ref _inactive, value);
        }

        [JsonIgnore]
        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        public EquipmentQuestion EquipmentQuestion { get; set; }

        [JsonIgnore]
        [ManyToOne(ReadOnly = true)]
        public EquipmentQuestionResponse EquipmentQuestionResponse { get; set; }

        [Ignore, JsonIgnore]
        public override IQuestion Question => EquipmentQuestion;

        [Ignore, JsonIgnore]
        public override IList<string> PossibleAnswers => EquipmentQuestion?.Answers?.Select(c => c.Answer).ToList() ?? new List<string>();
    }
}
