/*
 * Holds one activity as a change-notifying object that is stored as a SQLite row with an
 * auto-incremented key, with a type, optional start and end times and a description. Each setter
 * returns early when the value is unchanged. Otherwise it stores the value and notifies, before
 * its own name, the read-only properties derived from it. HasStarted, IsComplete and Active come
 * from the two nullable times, while ActivityText and FullDescription come from the type and the
 * description.
 */
using System;
using MvvmHelpers;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects.Activities
{
    public class UserActivity : ObservableObject
    {
        private int id;
        private long foreignId;
        private ActivityTypes activityType;
        private DateTime? start;
        private DateTime? end;
        private string description;

        [PrimaryKey, AutoIncrement]
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                if (id == value)
                    return;
                id = value;
                OnPropertyChanged();
            }
        }

        public long ForeignID
        {
            get
            {
                return foreignId;
            }
            set
            {
                if (foreignId == value)
                    return;
                foreignId = value;
                OnPropertyChanged();
            }
        }

        public ActivityTypes ActivityType
        {
            get
            {
                return activityType;
            }
            set
            {
                if (activityType == value)
                    return;
                activityType = value;
                // HasDetails, ActivityText and FullDescription all read ActivityType, so bindings
                // to them would go stale without these notifications.
                OnPropertyChanged(nameof(HasDetails));
                OnPropertyChanged(nameof(ActivityText));
                OnPropertyChanged(nameof(FullDescription));
                OnPropertyChanged();
            }
        }

        public DateTime? Start
        {
            get
            {
                return start;
            }
            set
            {
                if (start == value)
                    return;
                start = value;
                // Start feeds HasStarted and Active, just as End feeds IsComplete and Active
                // below.
                OnPropertyChanged(nameof(HasStarted));
                OnPropertyChanged(nameof(Active));
                OnPropertyChanged();
            }
        }

        public DateTime? End
        {
            get
            {
                return end;
            }
            set
            {
                if (end == value)
                    return;
                end = value;
                OnPropertyChanged(nameof(IsComplete));
                OnPropertyChanged(nameof(Active));
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (description == value)
                    return;
                description = value;
                OnPropertyChanged(nameof(FullDescription));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True whenever ActivityType holds anything but the enum's zero value.
        /// </summary>
        public bool HasDetails => ActivityType != 0;

        public string ActivityText
        {
            get
            {
                // Only TravelTo and TravelFrom get fixed labels, and every other value falls back
                // to its enum name.
                switch (ActivityType)
                {
                    case ActivityTypes.TravelTo:
                        return "Travel To Site";
                    case ActivityTypes.TravelFrom:
                        return "Leaving Site";
                }
                return ActivityType.ToString();
            }
        }

        [Ignore, JsonIgnore]
        public string FullDescription
        {
            get
            {
                // Uses the raw enum name rather than ActivityText, so TravelTo with "Pump" gives
                // "TravelTo - Pump", and a null Description leaves "TravelTo - ".
                return $"{ActivityType.ToString()} - {Description}";
            }
        }

        [Ignore, JsonIgnore]
        public bool HasStarted => Start.HasValue;

        [Ignore, JsonIgnore]
        public bool IsComplete => End.HasValue;

        /// <summary>
        /// Start set with End null gives true, both set gives false, and neither set gives false.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool Active => HasStarted && !IsComplete;

        /// <summary>
        /// Raises notifications without touching any field, so bindings re-read these values even
        /// where a setter's equality check would skip them.
        /// </summary>
        public void Changed()
        {
            OnPropertyChanged(nameof(Active));
            OnPropertyChanged(nameof(Start));
            OnPropertyChanged(nameof(FullDescription));
        }
    }
}
