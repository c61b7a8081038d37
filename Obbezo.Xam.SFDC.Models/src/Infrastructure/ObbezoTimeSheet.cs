/*
 * Bindable pair of user ID and week number. Each setter compares with ordinal, case-sensitive
 * equality and raises PropertyChanged, named through CallerMemberName, only when the text really
 * changes.
 */
using Obbezo.Xam.SFDC.Models.Classes;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Obbezo.Xam.SFDC.Models.Infrastructure
{
    public class ObbezoTimeSheet : INotifyPropertyChanged
    {
        public string UserID
        {
            get => userID;
            set
            {
                // The comparison is ordinal, so "ab" to "AB" counts as a change and raises the
                // event, while null to null does not.
                if (string.Equals(userID, value, StringComparison.Ordinal))
                    return;

                userID = value;
                OnPropertyChanged();
            }
        }
        private string userID;

        public string WeekNo
        {
            get => weekNo;
            set
            {
                if (string.Equals(weekNo, value, StringComparison.Ordinal))
                    return;

                weekNo = value;
                OnPropertyChanged();
            }
        }
        private string weekNo;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
