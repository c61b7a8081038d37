/*
 * One possible answer text for an equipment question, with an auto-incremented SQLite key and
 * short JSON keys.
 */
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects
{
    public class EquipmentQuestionAnswer
    {
        [PrimaryKey, AutoIncrement]
        [JsonProperty("eqaid")]
        public long EquipmentQuestionAnswerID { get; set; }
        [JsonProperty("a")]
        public string Answer { get; set; }
    }
}
