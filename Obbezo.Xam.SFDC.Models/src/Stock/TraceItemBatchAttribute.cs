using MvvmHelpers;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Stock
{
    /// <summary>
    /// One batch attribute of a traceable item, made from its product group's
    /// ProductGroupBatchAttribute: the title, default and compulsory flag come from there, and Value
    /// is what the user enters. Every change is raised, so the owning item can re-check its
    /// compulsory attributes.
    /// </summary>
    public class TraceItemBatchAttribute : ObservableObject
    {
        string title;
        [JsonProperty("t")]
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        string defaultValue;
        [JsonProperty("dv")]
        public string DefaultValue
        {
            get { return defaultValue; }
            set { SetProperty(ref defaultValue, value); }
        }

        string _value;
        [JsonProperty("v")]
        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        bool isCompulsory;
        [JsonProperty("ic")]
        public bool IsCompulsory
        {
            get { return isCompulsory; }
            set { SetProperty(ref isCompulsory, value); }
        }
    }
}
