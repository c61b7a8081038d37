/*
 * Builds, once at construction, a StartDate collection of five strings for the current local time:
 * the year, a short month name, then a two-digit day, hour and minute. It raises PropertyChanged
 * whenever StartDate is replaced.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;

namespace Obbezo.Xam.SM.Controls
{
	public class DateTimeViewModel : INotifyPropertyChanged
	{
		private ObservableCollection<object> _startdate;

		public ObservableCollection<object> StartDate
		{
			get { return _startdate; }
			set
			{
				// Assigning the same instance sends no notification, and changing items inside the
				// collection never raises a StartDate change here.
				if (object.Equals(_startdate, value))
					return;

				_startdate = value;
				RaisePropertyChanged(nameof(StartDate));
			}
		}

		private void RaisePropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public DateTimeViewModel()
		{
			var array = new ObservableCollection<object>();
			array.Add(System.DateTime.Now.Date.Year.ToString());
			// Keeps only the first three characters of the current culture's month name; a name
			// shorter than three characters is kept whole.
			var monthName = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(System.DateTime.Now.Date.Month);
			array.Add(monthName.Substring(0, System.Math.Min(3, monthName.Length)));
			// Pads single digits to two characters, so day 7 gives "07" while day 15 stays "15".
			if (System.DateTime.Now.Date.Day < 10)
				array.Add("0" + System.DateTime.Now.Date.Day.ToString());
			else
				array.Add(System.DateTime.Now.Date.Day.ToString());

			// The hour is in 24-hour form, so 9 p.m. gives "21" and 9 a.m. gives "09".
			if (System.DateTime.Now.Hour < 10)
				array.Add("0" + System.DateTime.Now.Hour.ToString());
			else
				array.Add(System.DateTime.Now.Hour.ToString());
			if (System.DateTime.Now.Minute < 10)
				array.Add("0" + System.DateTime.Now.Minute.ToString());
			else
				array.Add(System.DateTime.Now.Minute.ToString());
			StartDate = array;
		}
	}
}
