/*
 * Shows a decimal stock quantity that can be edited through a decimal-number prompt opened by
 * EntryPopupCommand. The control binds its own XAML internals to itself. When the prompt returns
 * OK with a value that parses, it writes Quantity back through the two-way binding and then runs
 * QuantityChangedCommand. AllowEntry decides whether the prompt opens, and the control turns it
 * back on whenever ExpectedQuantity changes. Setters that affect the command raise a change for
 * EntryPopupCommand, because its getter builds a fresh Command on every read.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockQuantityEntry : ContentView
    {
        /// <summary>
        /// Two-way, so a value typed into the prompt flows back to the bound source as well as into
        /// the control.
        /// </summary>
        public static BindableProperty QuantityProperty = BindableProperty.Create(nameof(Quantity), typeof(decimal), typeof(StockQuantityEntry), default(decimal), BindingMode.TwoWay);
        public static BindableProperty ExpectedQuantityProperty = BindableProperty.Create(nameof(ExpectedQuantity), typeof(decimal), typeof(StockQuantityEntry), default(decimal), BindingMode.TwoWay);
        public static BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(StockQuantityEntry), 0.0, BindingMode.TwoWay);
        public static readonly BindableProperty QuantityChangedCommandProperty = BindableProperty.Create(nameof(QuantityChangedCommand), typeof(ICommand), typeof(StockQuantityEntry), default(ICommand), BindingMode.OneWay);
        /// <summary>
        /// Raising EntryPopupCommand here makes bindings read the getter again and get a Command
        /// that sees the new command.
        /// </summary>
        public ICommand QuantityChangedCommand{ get { return (ICommand)GetValue(QuantityChangedCommandProperty);} set{ if (object.Equals(QuantityChangedCommand, value)) return; SetValue(QuantityChangedCommandProperty, value); OnPropertyChanged(nameof(EntryPopupCommand)); OnPropertyChanged(nameof(QuantityChangedCommand));}}

        /// <summary>
        /// Setting FontSize also copies the value into MinimumHeightRequest, so the control is
        /// never shorter than the text size.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { if (this.FontSize == value) return; MinimumHeightRequest = value; SetValue(FontSizeProperty, value); OnPropertyChanged(nameof(FontSize)); } }
        public decimal Quantity { get { return (decimal)GetValue(QuantityProperty); } set { if (decimal.Equals(this.Quantity, value)) return; SetValue(QuantityProperty, value); OnPropertyChanged(nameof(EntryPopupCommand)); OnPropertyChanged(nameof(Quantity)); } }
        public decimal ExpectedQuantity { get { return (decimal)GetValue(ExpectedQuantityProperty); } set { if (decimal.Equals(this.ExpectedQuantity, value)) return; SetValue(ExpectedQuantityProperty, value); OnPropertyChanged(nameof(ExpectedQuantity)); }}

        /// <summary>
        /// Backing field for AllowEntry; it starts true, so entry is allowed until something turns
        /// it off.
        /// </summary>
        private bool cpp = true;
        public bool AllowEntry { get => cpp; set { if (this.cpp == value) return; this.cpp = value; OnPropertyChanged(nameof(EntryPopupCommand)); OnPropertyChanged(nameof(AllowEntry)); }}

        public StockQuantityEntry()
        {
            InitializeComponent();
            
            // Binding the inner elements to the control itself lets the XAML bind straight to
            // Quantity, FontSize and EntryPopupCommand.
            internals.BindingContext = this;
            // Listens to its own property changes so that a new ExpectedQuantity can re-enable
            // entry.
            PropertyChanged += StockQuantityEntry_PropertyChanged;
        }

        public ICommand EntryPopupCommand
        {
            get
            {
                // AllowEntry is checked when the command runs, not when it is built, so a disabled
                // control just ignores the tap.
                return new Command(() =>
                {
                    if (AllowEntry)
                    {
                        UserDialogs.Instance.Prompt(new PromptConfig
                        {
                            InputType = InputType.DecimalNumber,
                            CancelText = "Cancel",
                            Message = "Enter Quantity",
                            OkText = "OK",
                            Placeholder = $"Current - {Quantity}",
                            IsCancellable = true,
                            OnAction = (result) =>
                            {
                                // Cancel, or text that doesn't parse as a decimal in the current
                                // culture (for example "abc"), leaves Quantity unchanged and skips
                                // the command.
                                if (result.Ok &&
									decimal.TryParse(result.Value, out decimal newQuantity))
                                {
                                    Quantity = newQuantity;
                                    // Runs after Quantity has been assigned, so the handler reads
                                    // the new value; it gets no parameter.
                                    QuantityChangedCommand?.Execute(null);
                                }
                            }
                        });
                    }
                });
            }
        }

	    private async void StockQuantityEntry_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Both setters return early on an equal value, so only a real change to
            // ExpectedQuantity makes entry allowed again.
            if (e.PropertyName == nameof(ExpectedQuantity))
            {
                AllowEntry = true;
            }
        }
    }
}
