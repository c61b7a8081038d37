// Stand-in for the SuaveControls.FloatingActionButton package (not served here): a round button
// floating over the page, drawn in ButtonColor. It is a Button; the platform draws it.
using Xamarin.Forms;

namespace SuaveControls.Views
{
    public class FloatingActionButton : Button
    {
        public static readonly BindableProperty ButtonColorProperty =
            BindableProperty.Create(nameof(ButtonColor), typeof(Color), typeof(FloatingActionButton), Color.Default);

        public Color ButtonColor
        {
            get => (Color)GetValue(ButtonColorProperty);
            set => SetValue(ButtonColorProperty, value);
        }
    }
}
