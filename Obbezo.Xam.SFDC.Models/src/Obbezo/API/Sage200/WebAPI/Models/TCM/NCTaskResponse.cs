/*
 * Carries the ID of a TCM task back under the "tid" key.
 */
using Newtonsoft.Json;

namespace Obbezo.API.Sage200.WebAPI.Models.TCM
{
    public class NCTaskResponse
    {
        [JsonProperty("tid")]
        public long TCMTaskID { get; set; }
    }
}
