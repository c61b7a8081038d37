using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	
	public partial class AttendancePage : Controls.ViewPage<ViewModels.Infrastructure.AttendancePageVM>
	{
		public AttendancePage ()
		{
			InitializeComponent();
			// The factory runs once per realized cell, so every row gets its own button.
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
			// Every button shares one Clicked handler, so the row's ReasonID travels on
			// CommandParameter.
			button.SetBinding(SfButton.CommandParameterProperty, new Binding("ReasonID"));
			button.GestureRecognizers.Add(new TapGestureRecognizer());

			return new ViewCell { View = button };
		}

		/// <summary>
		/// Looks in the page's own resources first, then the application's. The application indexer
		/// throws if the key is in neither, and the casts in CreateReasonCell throw if the value
		/// has the wrong type.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			return Application.Current.Resources[key];
		}
	}
}
