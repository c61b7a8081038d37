// Stand-in for Syncfusion's SfNumericUpDown (Syncfusion.SfNumericUpDown.XForms, not served here):
// a number box with up and down buttons. Value is two-way and holds a double, whatever number it is given; each
// change of it, by the user, by code or through its binding, raises ValueChanged.
// For the console platform: typing a number is setting Value.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfNumericUpDown.XForms
{
    public class ValueEventArgs : EventArgs
    {
        internal ValueEventArgs(object value)
        {
            Value = value;
        }

        /// <summary>The new value.</summary>
        public object Value { get; }
    }

    public class SfNumericUpDown : View
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(object), typeof(SfNumericUpDown), 0d, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfNumericUpDown)b).ValueChanged?.Invoke(b, new ValueEventArgs(n)),
                // The box holds a double, whatever number type it is given, so the same number is no change.
                coerceValue: (b, v) => v is IConvertible && !(v is string) ? Convert.ToDouble(v) : v);

        public event EventHandler<ValueEventArgs> ValueChanged;

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }
}
