/*
 * Maps a named attribute list to short JSON keys, with all of its choosable values and,
 * separately, the one value selected.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obbezo.API.Sage200.WebAPI.Models.TCM
{
    public class NCAttributeList
    {
        [JsonProperty("id")]
        public long ID { get; set; }

        [JsonProperty("ln")]
        public string ListName { get; set; }

        [JsonProperty("atl")]
        public List<NCAttributeListValue> ListValues { get; set; }

        [JsonProperty("sv")]
        public NCAttributeListValue SelectedValue { get; set; }

    }
}
