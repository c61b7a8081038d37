/*
 * Builds its input control in code and swaps it between an Entry and an ExpandableEditor when
 * Expand changes, keeping Detail, the input's text and the "Required" label in step. Typing writes
 * Detail through TextChanged. Setting Detail from a binding writes the input's text. Each Detail
 * change refreshes the label.
 */
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Editable form field that must be filled in: a title over an entry (or, with Expand, a
    /// growing editor) bound two-way to Detail, with a "Required" note shown while it is empty.
    /// </summary>
    public class FormRequiredTextData : ServiceControlHeading
    {
        /// <summary>
        /// The default is an empty string, so a new field starts invalid and shows "Required".
        /// </summary>
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(FormRequiredTextData), string.Empty, BindingMode.TwoWay, propertyChanged: DetailChanged);

        public static readonly BindableProperty ExpandProperty = BindableProperty.Create(nameof(Expand), typeof(bool), typeof(FormRequiredTextData), false, propertyChanged: (b, o, n) => (b as FormRequiredTextData).BuildInput());

        private readonly Label _requiredLabel;
        private readonly StackLayout _layout;
        private InputView _input;

        public FormRequiredTextData()
        {
            _requiredLabel = new Label { Text = "Required", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
            // The ValidationTextStyle resource is optional; without it the label keeps its plain
            // small font.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue("ValidationTextStyle", out var style))
            {
                _requiredLabel.Style = (Style)style;
            }
            _layout = new StackLayout { Spacing = 2 };
            BuildInput();
            ContainerContent = _layout;
        }

        public string Detail
        {
            get { return (string)GetValue(DetailProperty); }
            set { SetValue(DetailProperty, value); }
        }

        public bool Expand
        {
            get { return (bool)GetValue(ExpandProperty); }
            set { SetValue(ExpandProperty, value); }
        }

        public bool IsValid => !string.IsNullOrWhiteSpace(Detail);

        private void BuildInput()
        {
            // Unhooks the old input, so a control that has been replaced no longer writes Detail.
            if (_input != null)
            {
                _input.TextChanged -= Input_TextChanged;
            }

            _input = Expand
                ? (InputView)new ExpandableEditor { Placeholder = Title }
                : new Entry { Placeholder = Title };
            _input.Text = Detail;
            // Disabling the field disables the current input too.
            _input.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            _input.TextChanged += Input_TextChanged;

            // Clearing first leaves exactly one input, placed above the label.
            _layout.Children.Clear();
            _layout.Children.Add(_input);
            _layout.Children.Add(_requiredLabel);
            UpdateValidation();
        }

        private void Input_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting Detail runs DetailChanged, whose inequality check keeps the same text from
            // being set back into the input.
            Detail = e.NewTextValue;
        }

        private void UpdateValidation()
        {
            _requiredLabel.IsVisible = !IsValid;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(Title) && _input != null)
            {
                // Entry and Editor each have their own placeholder property, so the one matching
                // the current input is chosen.
                _input.SetValue(_input is Entry ? Entry.PlaceholderProperty : Editor.PlaceholderProperty, Title);
            }
        }

        static void DetailChanged(BindableObject bindable, object oldVal, object newVal)
        {
            var field = bindable as FormRequiredTextData;
            if (field._input != null && field._input.Text != (string)newVal)
            {
                field._input.Text = (string)newVal;
            }
            field.UpdateValidation();
        }
    }
}
