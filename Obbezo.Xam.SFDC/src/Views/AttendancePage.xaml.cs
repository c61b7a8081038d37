/*
 * Code-behind for the attendance screen: clock-in hands off to the view model, while each leaving
 * reason in reasonListView becomes a button bound to that reason. Tapping a reason button selects
 * that reason and runs the view model's clock-out command. Back navigation opens the PIN page
 * instead.
 */
using System;
using System.Linq;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendancePage : ViewPage<AttendancePageVM>
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears the busy flag each time the page is shown.
            ViewModel.IsBusy = false;
        }

        protected override bool OnBackButtonPressed()
        {
            App.PushPinPage();
            // Returning true cancels the default back navigation, so only the PIN page push
            // happens.
            return true;
        }

        void ClockInBtn(object sender, EventArgs e)
        {
            ViewModel.ClockedOutLayout = false;
            ViewModel.SetupClockIn();
        }

        void ClockOutBtn(object sender, EventArgs e)
        {
            var button = (Syncfusion.XForms.Buttons.SfButton)sender;
            // First throws if no reason in LeavingList has the ReasonID bound to this button's
            // CommandParameter.
            ViewModel.SelectedReason = ViewModel.LeavingList.First(r => r.ReasonID == (int)button.CommandParameter);
            ViewModel.ClockOut.Execute(false);
            }

		public AttendancePage ()
		{
			InitializeComponent();
			// CreateReasonCell is called for each cell the list creates, so every reason gets its
			// own styled button.
			reasonListView.ItemTemplate = new DataTemplate(CreateReasonCell);
		}

		private object CreateReasonCell()
		{
			var button = new SfButton
			{
				FontFamily = (string)FindResource("RobotoFontBold"),
				BackgroundColor = (Color)FindResource("ObbezoGrey"),
				TextColor = Color.White,
				BorderColor = (Color)FindResource("ObbezoGrey"),
				WidthRequest = 450d,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				BorderWidth = 1d,
				Margin = new Thickness(0d, 10d, 0d, 5d),
				CornerRadius = new Thickness(8d)
			};

			Grid.SetColumn(button, 1);
			button.SetBinding(SfButton.TextProperty, new Binding("Reason"));
			button.SetDynamicResource(SfButton.FontSizeProperty, "Font25");
			button.Clicked += ClockOutBtn;
			button.SetBinding(SfButton.CommandParameterProperty, new Binding("ReasonID"));
			button.GestureRecognizers.Add(new TapGestureRecognizer());

			return new ViewCell { View = button };
		}

		private object FindResource(string key)
		{
			// Page resources take precedence; the application dictionary is the fallback, and its
			// indexer throws when the key is absent.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			return Application.Current.Resources[key];
		}
    }
}
