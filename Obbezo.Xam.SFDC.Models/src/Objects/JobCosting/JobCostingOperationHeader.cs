/*
 * Bindable model of a job-costing operation header that Json.NET fills through short keys and a
 * Xamarin.Forms UI displays. Each property keeps a backing field and calls BaseViewModel's
 * OnPropertyChanged only when the new value differs from the stored one, so reassigning the same
 * value raises nothing. DateBG is derived: it reads DueDate and picks a color resource from the
 * running application, so DueDate's setter also raises DateBG. Reading DateBG therefore needs
 * Application.Current to exist.
 */
using System;
using MvvmHelpers;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    /// <summary>
    /// BaseViewModel from MvvmHelpers supplies OnPropertyChanged and the PropertyChanged event that
    /// Forms bindings listen to.
    /// </summary>
    public class JobCostingOperationHeader : BaseViewModel
    {
        long _siOperationHeaderID;
        /// <summary>
        /// Json.NET matches the key in the attribute, not the property name; renaming the property
        /// keeps the mapping, but changing the key breaks it.
        /// </summary>
        [JsonProperty("ophid")]
        public long SiOperationHeaderID
        {
            get
            {
                return _siOperationHeaderID;
            }
            set
            {
                // Skips the event when the value is unchanged, so repeated assignment of the same
                // ID raises nothing.
                if (_siOperationHeaderID == value)
                    return;
                _siOperationHeaderID = value;
                // Called without a name, it receives this property's name through the
                // caller-member-name parameter.
                OnPropertyChanged();
            }
        }
        long _siJcJobID;
        [JsonProperty("jid")]
        public long SiJcJobID
        {
            get
            {
                return _siJcJobID;
            }
            set
            {
                if (_siJcJobID == value)
                    return;
                _siJcJobID = value;
                OnPropertyChanged();
            }
        }
        long _worksOrderID;
        [JsonProperty("woid")]
        public long WorksOrderID
        {
            get
            {
                return _worksOrderID;
            }
            set
            {
                if (_worksOrderID == value)
                    return;
                _worksOrderID = value;
                OnPropertyChanged();
            }
        }
        long _jobPhaseID;
        [JsonProperty("jpid")]
        public long JobPhaseID
        {
            get
            {
                return _jobPhaseID;
            }
            set
            {
                if (_jobPhaseID == value)
                    return;
                _jobPhaseID = value;
                OnPropertyChanged();
            }
        }
        long _jobStageID;
        [JsonProperty("jsid")]
        public long JobStageID
        {
            get
            {
                return _jobStageID;
            }
            set
            {
                if (_jobStageID == value)
                    return;
                _jobStageID = value;
                OnPropertyChanged();
            }
        }
        long _jobActivityID;
        [JsonProperty("jaid")]
        public long JobActivityID
        {
            get
            {
                return _jobActivityID;
            }
            set
            {
                if (_jobActivityID == value)
                    return;
                _jobActivityID = value;
                OnPropertyChanged();
            }
        }
        string _description;
        [JsonProperty("d")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                // string.Equals is ordinal and null-safe: two nulls are equal, but null and ""
                // differ, so replacing null with "" raises a change.
                if (string.Equals(_description, value))
                    return;
                _description = value;
                OnPropertyChanged();
            }
        }
        string _status;
        [JsonProperty("s")]
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (string.Equals(_status, value))
                    return;
                _status = value;
                OnPropertyChanged();
            }
        }
        string _operationType;
        [JsonProperty("ot")]
        public string OperationType
        {
            get
            {
                return _operationType;
            }
            set
            {
                if (string.Equals(_operationType, value))
                    return;
                _operationType = value;
                OnPropertyChanged();
            }
        }
        DateTime _stateDate;
        [JsonProperty("sd")]
        public DateTime StateDate
        {
            get
            {
                return _stateDate;
            }
            set
            {
                // DateTime.Equals compares ticks only, so a value differing just in Kind counts as
                // unchanged and raises nothing.
                if (DateTime.Equals(_stateDate, value))
                    return;
                _stateDate = value;
                OnPropertyChanged();
            }
        }
        DateTime _dueDate;
        [JsonProperty("dd")]
        public DateTime DueDate
        {
            get
            {
                return _dueDate;
            }
            set
            {
                if (DateTime.Equals(_dueDate, value))
                    return;
                _dueDate = value;
                // DateBG has no field and is recomputed from DueDate, so it must be announced here
                // or bound colors would keep the old value.
                OnPropertyChanged("DateBG");
                OnPropertyChanged();
            }
        }
        string _comment;
        [JsonProperty("c")]
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                if (string.Equals(_comment, value))
                    return;
                _comment = value;
                OnPropertyChanged();
            }
        }
        string _lastUpdatedByUserID;
        [JsonProperty("lubuid")]
        public string LastUpdatedByUserID
        {
            get
            {
                return _lastUpdatedByUserID;
            }
            set
            {
                if (string.Equals(_lastUpdatedByUserID, value))
                    return;
                _lastUpdatedByUserID = value;
                OnPropertyChanged();
            }
        }
        string _iD;
        /// <summary>
        /// Unlike the numeric identifiers above, ID is text, so the "id" value is read as a string.
        /// </summary>
        [JsonProperty("id")]
        public string ID
        {
            get
            {
                return _iD;
            }
            set
            {
                if (string.Equals(_iD, value))
                    return;
                _iD = value;
                OnPropertyChanged();
            }
        }
        int _sequence;
        [JsonProperty("seq")]
        public int Sequence
        {
            get
            {
                return _sequence;
            }
            set
            {
                if (_sequence == value)
                    return;
                _sequence = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Kept out of serialization; the color is computed on every read and never appears in the
        /// payload.
        /// </summary>
        [JsonIgnore]
        public object DateBG
        {
            get
            {
                // Uses local time at the moment of reading; an unset DueDate stays
                // DateTime.MinValue, which is earlier than any current time, so it reads red.
                if (DueDate < DateTime.Now)
                    return Application.Current.Resources["ObbezoRed"];
                return Application.Current.Resources["ObbezoGrey"];
            }
        }
    }

}
