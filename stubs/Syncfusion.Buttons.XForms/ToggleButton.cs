// Stand-in for Syncfusion's ToggleButton and SfCheckBox (Syncfusion.Buttons.XForms, not served
// here): a button that holds a checked state, flips it on each tap and raises StateChanged
// whenever the state changes, by a tap or through its binding.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class StateChangedEventArgs : EventArgs
    {
    }

    public class ToggleButton : SfButton
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(ToggleButton), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ToggleButton)b).StateChanged?.Invoke(b, new StateChangedEventArgs()));

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        protected override void OnClicked()
        {
            IsChecked = IsChecked != true;
        }
    }

    public class SfCheckBox : ToggleButton
    {
    }
}
