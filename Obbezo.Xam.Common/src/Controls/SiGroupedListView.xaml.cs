/*
 * A ListView subclass for grouped lists that adds two bindable properties, a text for when there
 * are no items and a floating-action-button flag. Both properties default to two-way binding. Each
 * constructor picks a cell caching strategy and then loads the XAML part through
 * InitializeComponent.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiGroupedListView : ListView
    {
        /// <summary>
        /// Unless something is set or bound, the value is "No items to display.".
        /// </summary>
        public static readonly BindableProperty NoItemsTextProperty =
            BindableProperty.Create(
                nameof(NoItemsText),
                typeof(string),
                typeof(SiListView),
                "No items to display.",
                BindingMode.TwoWay);

        public static readonly BindableProperty HasFABProperty =
            BindableProperty.Create(
                nameof(HasFAB),
                typeof(bool),
                typeof(SiListView),
                false,
                BindingMode.TwoWay);

        public string NoItemsText
        {
            get => (string)GetValue(NoItemsTextProperty);
            set
            {
                // With an ordinal comparison, a value that differs only in letter case still
                // counts as a change and is stored.
                if (string.Equals(NoItemsText, value, StringComparison.Ordinal))
                    return;

                SetValue(NoItemsTextProperty, value);
                // Called with no argument, OnPropertyChanged reports the caller's name
                // (NoItemsText) once the new value is stored.
                OnPropertyChanged();
            }
        }

        public bool HasFAB
        {
            get => (bool)GetValue(HasFABProperty);
            set
            {
                if (HasFAB == value)
                    return;

                SetValue(HasFABProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// With no strategy given, the list recycles cells; the other constructor lets the caller
        /// choose one.
        /// </summary>
        public SiGroupedListView() : base(ListViewCachingStrategy.RecycleElement) { InitializeComponent(); }
        public SiGroupedListView(ListViewCachingStrategy strategy) : base(strategy) { InitializeComponent(); }
    }
}
