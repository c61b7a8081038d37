/*
 * Shows a popup around the Syncfusion picker named date, preselected to the given value or to the
 * current time when it is null, with a non-empty title as its header. OK stores the picker's date
 * in SelectedDateTime, Cancel stores null, and both then close the popup through CloseCommand.
 */
using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
	public partial class DateTimePickerPopupPage : Rg.Plugins.Popup.Pages.PopupPage
	{
		private DateTime? _selectedDateTime;

		public DateTime? SelectedDateTime
		{
			get { return _selectedDateTime; }
			private set
			{
				if (_selectedDateTime == value)
					return;
				_selectedDateTime = value;
				this.OnPropertyChanged(nameof(SelectedDateTime));
			}
		}
		public DateTimePickerPopupPage(DateTime? dateTime, string title)
		{
			InitializeComponent();
			if (!string.IsNullOrEmpty(title))
				date.HeaderText = title;
			// Lets bindings in the page's XAML resolve against this page.
			BindingContext = this;
			date.CancelButtonClicked+=Date_CancelButtonClicked;
			date.OkButtonClicked+=Date_OkButtonClicked;
			if (dateTime.HasValue)
				date.SelectedDate = (DateTime)dateTime;
			else
				date.SelectedDate = DateTime.Now;
		}

		private void Date_CancelButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
		{
			SelectedDateTime = null;
			CloseCommand.Execute(null);
		}

		private void Date_OkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
		{
			SelectedDateTime = date.SelectedDate;
			CloseCommand.Execute(null);
		}

		public ICommand CloseCommand
		{
			// Every read builds a new Command, and executing it starts the popup's removal without
			// awaiting it.
			get => new Command(() => Navigation.PopPopupAsync());
		}
	}
}
