// Stand-in for Syncfusion's SfSwitch (Syncfusion.Buttons.XForms, not served here): an on/off
// switch. IsOn is two-way, so a change made at the console reaches the bound value.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfSwitch : View
    {
        public static readonly BindableProperty IsOnProperty =
            BindableProperty.Create(nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, BindingMode.TwoWay);

        public bool? IsOn
        {
            get => (bool?)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }
    }
}
