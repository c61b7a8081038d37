/*
 * Reference data delivered as one JSON object, holding users, attribute lists and their values as
 * separate flat lists; Fody's PropertyChanged weaving adds change notification to its properties.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using PropertyChanged;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.TCM;

namespace Obbezo.API.Sage200.WebAPI.Models.TCM
{
    [AddINotifyPropertyChangedInterface]
    public class NCTaskData
    {
        [JsonProperty("tu")]
        public List<TCMUser> TCMUsers { get; set; }

        [JsonProperty("l")]
        public List<NCAttributeList> NCAttributeLists { get; set; }

        [JsonProperty("lv")]
        public List<NCAttributeListValue> NCAttributeListValues { get; set; }
    }   
}
