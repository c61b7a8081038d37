/*
 * Groups appointments under one date heading for a grouped list. The group is a filterable
 * observable collection of appointments that also carries a display label and, when built for a
 * specific date, that date as its start. Either constructor builds the label, one from an optional
 * date and the other from a relative heading. Searching the group passes the filter to each
 * appointment it holds.
 */
using System;
using System.Linq;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Case;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.Common.Models.Classes;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Newtonsoft.Json;
using MvvmHelpers;

namespace Obbezo.Xam.SM.Models.Objects
{
    public class AppointmentGroup : FilterableObservableCollection<IAppointment>, Obbezo.Xam.SM.Models.Objects.Interfaces.ISearchable<AppointmentGroup>
    {

        string _DateGrouping;
        public string DateGrouping
        {
            get
            {
                return _DateGrouping;
            }
            set
            {
                // An ordinal comparison skips the change notification when the label is unchanged,
                // so bound views do not refresh for nothing.
                if (String.Equals(_DateGrouping, value, StringComparison.Ordinal)) { return; }
                _DateGrouping = value;
                this.OnPropertyChanged(nameof(DateGrouping));
            }
        }
        DateTime? _DateGroupStart;
        public DateTime? DateGroupStart
        {
            get
            {
                return _DateGroupStart;
            }
            set
            {
                if(Nullable.Equals(_DateGroupStart, value)) { return; }
                _DateGroupStart = value;
                this.OnPropertyChanged(nameof(DateGroupStart));
            }
        }

        /// <summary>
        /// With no date, the label becomes "Unknown" and DateGroupStart stays null. The date label
        /// uses the current culture's abbreviated day and month names.
        /// </summary>
        public AppointmentGroup(DateTime? date)
        {
            if (date.HasValue)
            {
                DateGroupStart = date;
                DateGrouping = $"{date.Value.ToString("ddd MMM d yyyy")}";
            }
            else
            {
                DateGrouping = "Unknown";
            }

        }
        /// <summary>
        /// This constructor never sets DateGroupStart, so it stays null for relative headings. Any
        /// value without its own case, such as Later, is labelled with the enum name.
        /// </summary>
        public AppointmentGroup(CaseAppointment.DateGrouping grouping)
        {
            DateTime todayDate = DateTime.Today.Date; //Date in this grouping doesn't require the time. 
            
            switch(grouping)
            {
                case CaseAppointment.DateGrouping.Today:
                    {
                    DateGrouping = $"Today - {todayDate.Date.ToString("ddd d MMM")}";break;
                }
                case CaseAppointment.DateGrouping.Tomorrow:
                    {
                        DateGrouping = $"Tomorrow - {todayDate.Date.AddDays(1).ToString("ddd d MMM")}";break;
                    }
                case CaseAppointment.DateGrouping.ThisWeek:
                    {
                        // The label ends on the coming Sunday, since DayOfWeek counts Sunday as 0.
                        // On a Wednesday (3), today plus 4 days is Sunday. On a Sunday, 7 minus 7
                        // adds nothing, so the label ends today.
                        DateGrouping = $"Week - Until {todayDate.AddDays(7 - (todayDate.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)todayDate.DayOfWeek)).ToString("ddd d MMM")}"; break;
                    }
                default: DateGrouping = grouping.ToString(); break;
            }
        }

        /// <summary>
        /// Raises PropertyChanged for one of the group's own properties.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A group matches when any appointment's own search function accepts the filter, so an
        /// empty group never matches. The member is only reachable through the interface.
        /// </summary>
        [JsonIgnore]
        Func<AppointmentGroup, string, bool> Obbezo.Xam.SM.Models.Objects.Interfaces.ISearchable<AppointmentGroup>.SearchFunction => (ca, filter) => ca.Any(c => c.SearchFunction(c, filter));
    }
}
