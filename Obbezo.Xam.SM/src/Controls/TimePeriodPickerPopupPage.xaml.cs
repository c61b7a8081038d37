/*
 * Fills the hours and minutes entries from the starting period. On OK it parses both, raises a
 * "DisplayAlert" message through MessagingService on bad input, and otherwise stores the period
 * before popping the popup.
 */
using System;
using System.Globalization;
using FormsToolkit;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Asks for a time period in hours and minutes, starting from the given one. OK sets
    /// SelectedTimePeriod and closes; Cancel closes leaving it null. Hours may exceed 24.
    /// </summary>
    public partial class TimePeriodPickerPopupPage : PopupPage
    {
        public TimeSpan? SelectedTimePeriod { get; private set; }

        public TimePeriodPickerPopupPage(TimeSpan? timePeriod, string title)
        {
            InitializeComponent();
            if (!string.IsNullOrEmpty(title))
                this.title.Text = title;
            if (timePeriod.HasValue)
            {
                // Shows whole total hours, so a period of 1 day 2 h 30 m shows as 26 and 30;
                // seconds are dropped.
                hours.Text = ((int)timePeriod.Value.TotalHours).ToString(CultureInfo.InvariantCulture);
                minutes.Text = timePeriod.Value.Minutes.ToString(CultureInfo.InvariantCulture);
            }
            okButton.Command = new Command(Submit);
            cancelButton.Command = new Command(async () => await Navigation.PopPopupAsync());
        }

        private async void Submit()
        {
            int wholeHours = 0, wholeMinutes = 0;
            // Blank entries stay 0, while text that does not parse in the current culture,
            // negative values or minutes above 59 bring up the alert; example: hours blank and
            // minutes 45 give 0:45.
            if ((!string.IsNullOrWhiteSpace(hours.Text) && !int.TryParse(hours.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out wholeHours))
                || (!string.IsNullOrWhiteSpace(minutes.Text) && !int.TryParse(minutes.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out wholeMinutes))
                || wholeHours < 0 || wholeMinutes < 0 || wholeMinutes > 59)
            {
                MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert
                {
                    Title = "Validation Error",
                    Message = "Please enter whole hours and minutes (0 to 59).",
                    Cancel = "OK"
                });
                return;
            }

            // Hours above 23 carry into days in TimeSpan, so 26 and 30 become 1.02:30:00.
            SelectedTimePeriod = new TimeSpan(wholeHours, wholeMinutes, 0);
            await Navigation.PopPopupAsync();
        }
    }
}
