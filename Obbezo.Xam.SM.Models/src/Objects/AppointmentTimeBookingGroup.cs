/*
 * Holds a filterable collection of appointment bookings forming one group, labelled "Active" or
 * "Complete" from a flag given at construction; both label and flag raise property-change notices
 * through SetProperty when their values change.
 */
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.Common.Models.Classes;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// A class which stores a grouping of Appointment Bookings.
    /// </summary>
    public class AppointmentTimeBookingGroup: FilterableObservableCollection<AppointmentTimeBooking>
    {
        public AppointmentTimeBookingGroup(bool isActive)
        {
            IsActive = isActive;
            // The label is derived once here, so changing IsActive later leaves GroupText as it
            // was; for example, new AppointmentTimeBookingGroup(false) gets "Complete".
            GroupText = (IsActive ? "Active" : "Complete");
        }

        #region GroupText

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member 'AppointmentTimeBookingGroup.GroupText'
        string _groupText;
        public string GroupText
        {
            get { return _groupText; }
            set { SetProperty(ref _groupText, value); }
        }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member 'AppointmentTimeBookingGroup.GroupText'

        #endregion

        #region IsActive

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member 'AppointmentTimeBookingGroup.IsActive'
        bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member 'AppointmentTimeBookingGroup.IsActive'

        #endregion

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs from the current one.
        /// </summary>
        protected bool SetProperty<TValue>(ref TValue field, TValue value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // An equal value returns false and raises no notice, so setting GroupText to its
            // current text does nothing; the default comparer also accepts null values.
            if (System.Collections.Generic.EqualityComparer<TValue>.Default.Equals(field, value))
                return false;
            field = value;
            // CallerMemberName fills propertyName, so a call from the GroupText setter reports
            // "GroupText".
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
