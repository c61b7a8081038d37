// Stand-in for Syncfusion's SfRangeSlider (Syncfusion.SfRangeSlider.XForms, not served here): a
// slider whose thumb sets Value between Minimum and Maximum, with ticks and labels (the
// CustomLabels, when ShowCustomLabel). Value is two-way. While the user moves the thumb,
// ValueChanging is raised; a Value set by code or through the binding raises nothing.
// For the console platform: RaiseValueChanging(value) is the user moving the thumb to value.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfRangeSlider.XForms
{
    /// <summary>
    /// Only None is defined in this stub; Syncfusion's SnapsTo also has StepValues and Ticks.
    /// </summary>
    public enum SnapsTo
    {
        None,
    }

    public enum TickPlacement
    {
        BottomRight,
    }

    public enum ValuePlacement
    {
        TopLeft,
    }

    /// <summary>A label shown at Value on the slider's scale.</summary>
    public class Items
    {
        public string Label { get; set; }

        public double Value { get; set; }
    }

    /// <summary>
    /// ValueEventArgs carries nothing in this stub, unlike Syncfusion's, which gives the new value.
    /// A handler here reads the slider's Value instead, which RaiseValueChanging sets before it
    /// raises the event.
    /// </summary>
    public class ValueEventArgs : EventArgs
    {
    }

    public class SfRangeSlider : View
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRangeSlider), 0d, BindingMode.TwoWay);

        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfRangeSlider), 0d);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfRangeSlider), 100d);

        public static readonly BindableProperty RangeStartProperty =
            BindableProperty.Create(nameof(RangeStart), typeof(double), typeof(SfRangeSlider), 0d);

        public static readonly BindableProperty RangeEndProperty =
            BindableProperty.Create(nameof(RangeEnd), typeof(double), typeof(SfRangeSlider), 100d);

        public static readonly BindableProperty TickFrequencyProperty =
            BindableProperty.Create(nameof(TickFrequency), typeof(double), typeof(SfRangeSlider), 1d);

        public static readonly BindableProperty StepFrequencyProperty =
            BindableProperty.Create(nameof(StepFrequency), typeof(double), typeof(SfRangeSlider), 1d);

        public static readonly BindableProperty SnapsToProperty =
            BindableProperty.Create(nameof(SnapsTo), typeof(SnapsTo), typeof(SfRangeSlider), SnapsTo.None);

        public static readonly BindableProperty TickPlacementProperty =
            BindableProperty.Create(nameof(TickPlacement), typeof(TickPlacement), typeof(SfRangeSlider), TickPlacement.BottomRight);

        public static readonly BindableProperty ValuePlacementProperty =
            BindableProperty.Create(nameof(ValuePlacement), typeof(ValuePlacement), typeof(SfRangeSlider), ValuePlacement.TopLeft);

        public static readonly BindableProperty ShowRangeProperty =
            BindableProperty.Create(nameof(ShowRange), typeof(bool), typeof(SfRangeSlider), false);

        public static readonly BindableProperty ShowValueLabelProperty =
            BindableProperty.Create(nameof(ShowValueLabel), typeof(bool), typeof(SfRangeSlider), false);

        public static readonly BindableProperty ShowCustomLabelProperty =
            BindableProperty.Create(nameof(ShowCustomLabel), typeof(bool), typeof(SfRangeSlider), false);

        public static readonly BindableProperty LabelFormatProperty =
            BindableProperty.Create(nameof(LabelFormat), typeof(string), typeof(SfRangeSlider), null);

        public static readonly BindableProperty LabelColorProperty =
            BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(SfRangeSlider), Color.Default);

        public static readonly BindableProperty CustomLabelsProperty =
            BindableProperty.Create(nameof(CustomLabels), typeof(ObservableCollection<Items>), typeof(SfRangeSlider), null,
                defaultValueCreator: b => new ObservableCollection<Items>());

        public event EventHandler<ValueEventArgs> ValueChanging;

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double RangeStart
        {
            get => (double)GetValue(RangeStartProperty);
            set => SetValue(RangeStartProperty, value);
        }

        public double RangeEnd
        {
            get => (double)GetValue(RangeEndProperty);
            set => SetValue(RangeEndProperty, value);
        }

        public double TickFrequency
        {
            get => (double)GetValue(TickFrequencyProperty);
            set => SetValue(TickFrequencyProperty, value);
        }

        public double StepFrequency
        {
            get => (double)GetValue(StepFrequencyProperty);
            set => SetValue(StepFrequencyProperty, value);
        }

        public SnapsTo SnapsTo
        {
            get => (SnapsTo)GetValue(SnapsToProperty);
            set => SetValue(SnapsToProperty, value);
        }

        public TickPlacement TickPlacement
        {
            get => (TickPlacement)GetValue(TickPlacementProperty);
            set => SetValue(TickPlacementProperty, value);
        }

        public ValuePlacement ValuePlacement
        {
            get => (ValuePlacement)GetValue(ValuePlacementProperty);
            set => SetValue(ValuePlacementProperty, value);
        }

        public bool ShowRange
        {
            get => (bool)GetValue(ShowRangeProperty);
            set => SetValue(ShowRangeProperty, value);
        }

        public bool ShowValueLabel
        {
            get => (bool)GetValue(ShowValueLabelProperty);
            set => SetValue(ShowValueLabelProperty, value);
        }

        public bool ShowCustomLabel
        {
            get => (bool)GetValue(ShowCustomLabelProperty);
            set => SetValue(ShowCustomLabelProperty, value);
        }

        public string LabelFormat
        {
            get => (string)GetValue(LabelFormatProperty);
            set => SetValue(LabelFormatProperty, value);
        }

        public Color LabelColor
        {
            get => (Color)GetValue(LabelColorProperty);
            set => SetValue(LabelColorProperty, value);
        }

        public ObservableCollection<Items> CustomLabels
        {
            get => (ObservableCollection<Items>)GetValue(CustomLabelsProperty);
            set => SetValue(CustomLabelsProperty, value);
        }

        /// <summary>
        /// The user moves the thumb to value, kept within Minimum and Maximum and rounded to a
        /// whole number of StepFrequency steps from Minimum; Value takes it and ValueChanging is raised.
        /// </summary>
        public void RaiseValueChanging(double value)
        {
            // The stub rounds to StepFrequency steps whatever SnapsTo holds, even at SnapsTo.None,
            // where Syncfusion lets the thumb move freely. Math.Round rounds halves to even: with
            // Minimum 0 and step 1, a value of 2.5 gives 2 and 3.5 gives 4. A step of 0 or less
            // skips the rounding. The clamp comes after the rounding, so with Minimum 0, Maximum
            // 10 and step 3, a value of 11 rounds to 12 and is then clamped to 10, which is off
            // the step grid.
            var step = StepFrequency;
            if (step > 0)
                value = Minimum + Math.Round((value - Minimum) / step) * step;
            Value = Math.Max(Minimum, Math.Min(Maximum, value));
            ValueChanging?.Invoke(this, new ValueEventArgs());
        }
    }
}
