/*
 * Shows a popup with a large entry prefilled with a decimal quantity. Tapping the background
 * parses the text, hands a successfully parsed value to the caller's callback, and then closes the
 * popup. Text that fails to parse closes it without calling back.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Views.Infrastructure {
	public class QuantityPopup : PopupPage {

		private Entry Entry;

		private Action<decimal> ReturnAction {
			get => _returnAction;
			set {
				if( Equals( ReturnAction, value ) )
					return;

				_returnAction = value;
				OnPropertyChanged( nameof( ReturnAction ) );
			}
		}
		private Action<decimal> _returnAction;

		public QuantityPopup( decimal currentValue, Action<decimal> returnAction ) {

			HasSystemPadding = true;
			Padding = new Thickness( 200 );

			CloseWhenBackgroundIsClicked = true;
			BackgroundClicked += QuantityPopup_BackgroundClicked;

			ReturnAction = returnAction;

			// The format keeps at most two decimal places and drops trailing zeros, so 3.50 shows
			// as 3.5 and 4.00 as 4.
			Entry = new Entry { Text = $"{currentValue:0.##}", HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
			Entry.FontSize = 50;

			var frame = new Frame {
				Padding = new Thickness( 10 ),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,

				HeightRequest = 100,
				WidthRequest = 200,
				Content = Entry
			};

			Content = frame;

			Entry.Focus();
		}

		void QuantityPopup_BackgroundClicked( object sender, EventArgs e ) {

		}

		protected override bool OnBackgroundClicked() {

			// Parses with the current culture, so empty or invalid text skips the callback.
			if( Decimal.TryParse( Entry.Text, out var result ) ) {
				ReturnAction?.Invoke( result );
			}
			Navigation.PopPopupAsync();

			return base.OnBackgroundClicked();
		}
	}
}
