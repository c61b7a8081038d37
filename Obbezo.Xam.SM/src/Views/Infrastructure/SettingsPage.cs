/*
 * Builds the settings page: it labels the quality slider Worst, Average and Best at 0, 50 and 100,
 * and turns URL edits, slider moves and view-model changes into flags and the save button's
 * enabled state.
 */
using System.Collections.ObjectModel;
using Syncfusion.SfRangeSlider.XForms;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.ViewModels.Infrastructure;
using Xamarin.Forms;
using Obbezo.Xam.SM.Converters;


namespace Obbezo.Xam.SM.Views.Infrastructure
{
	public partial class SettingsPage : ViewPage<SettingsVM>
	{
		public SettingsPage ()
		{
			InitializeComponent ();

            ObservableCollection<Items> customLabels = new ObservableCollection<Items>();
            customLabels.Add(new Items() { Label = "Worst", Value = 0 });
            customLabels.Add(new Items() { Label = "Average", Value = 50 });
            customLabels.Add(new Items() { Label = "Best", Value = 100 });

            qualityRangeSlider.CustomLabels = customLabels;

            // Any edit to the URL marks it unconfirmed and disables saving until the view model
            // sets EnableSaveButton again.
            entryWebApiURL.TextChanged += (sender, e) => {
                ViewModel.UserEnteredNewURL = true;
                ViewModel.ConfirmedNewURL = false;
                ViewModel.EnableSaveButton = false;
            };

            qualityRangeSlider.ValueChanging += (sender, e) => {
                ViewModel.ChangedPictureSize = true;
            };

            // The save button follows only EnableSaveButton; changes to other properties are
            // ignored.
            ViewModel.PropertyChanged += (sender, e) => {
                if (e.PropertyName == "EnableSaveButton")
                {
                    btnSave.IsEnabled = ViewModel.EnableSaveButton;
                }
            };
		}
	}
}
