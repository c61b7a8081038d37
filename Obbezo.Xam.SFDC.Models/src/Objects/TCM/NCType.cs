/*
 * Holds an identifier and a type string under the JSON keys "id" and "t", and implements change
 * notification itself without a base class. Each setter returns early when the value is unchanged.
 * Otherwise it stores the new value and calls RaisePropertyChanged with that property's name.
 */
using System;
using System.ComponentModel;
using MvvmHelpers;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.TCM
{
    public class NCType : INotifyPropertyChanged
    {
        long _iD;
        [JsonProperty("id")]
        public long ID
        {
            get { return _iD; }
            set
            {
                if (_iD == value)
                    return;
                _iD = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ID)));
            }
        }

        string _type;
        [JsonProperty("t")]
        public string Type
        {
            get { return _type; }
            set
            {
                // The comparison is ordinal, so a change in letter case alone ("a" to "A") still
                // counts as a change and notifies.
                if (string.Equals(_type, value, StringComparison.Ordinal))
                    return;
                _type = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Type)));
            }
        }

        /// <summary>
        /// The attribute applies to the event's backing delegate field, so formatters that honour
        /// NonSerialized do not try to serialize subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // When nobody has subscribed, the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
