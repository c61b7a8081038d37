using System;
using Newtonsoft.Json;
using System.ComponentModel;
using PropertyChanged;
using System.Runtime.CompilerServices;

namespace Obbezo.Xam.SFDC.Models.Objects.TCM
{
    /// <summary>
    /// TCM User details - Only contains ID and Name fields
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class TCMUser : INotifyPropertyChanged
    {
        /// <summary>
        /// User ID
        /// </summary>
        [JsonProperty("id")]
        public long ID { get; set; }

        /// <summary>
        /// User Name
        /// </summary>
        [JsonProperty("n")]
        public string Name { get; set; }

        /// <summary>
        /// Raised when a property value changes
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

    }
}
