/*
 * Carries one answer option text for a question definition, keyed by question ID, using short JSON
 * names.
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
    public class InspectionQuestionAnswerDefinition
    {
        [JsonProperty("qid")]
        public long ObbezoQuestionDefinitionID { get; set; }
        /// <summary>
        /// Here the "at" key holds answer text, whereas InspectionQuestion uses the same key for
        /// its integer answer type.
        /// </summary>
        [JsonProperty("at")]
        public string AnswerText { get; set; }
    }
}
