/*
 * A grouped ListView with two two-way bindable settings, the empty-list text and the HasFAB flag;
 * both constructors load the XAML layout.
 */
using System;
using FormsToolkit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiGroupedListView : ListView
    {
        /// <summary>
        /// Defaults to "No items to display." and binds two-way, so a view model can both supply
        /// and read the text.
        /// </summary>
        public static readonly BindableProperty NoItemsTextProperty = BindableProperty.Create("NoItemsText", typeof(string), typeof(SiListView), "No items to display.", BindingMode.TwoWay);

        public string NoItemsText
        {
            set
            {
                // Ordinal comparison treats a value differing only in case as a change.
                if (string.Equals(NoItemsText, value, StringComparison.Ordinal))
                    return;

                SetValue(NoItemsTextProperty, value);

                // With no argument the caller's member name is used, so the notice names
                // NoItemsText.
                OnPropertyChanged();
            }
            get
            {
                return (string)GetValue(NoItemsTextProperty);
            }
        }

        public static readonly BindableProperty HasFABProperty = BindableProperty.Create("HasFAB", typeof(bool), typeof(SiListView), false, BindingMode.TwoWay);

        public bool HasFAB
        {
            set
            {
                if (HasFAB == value)
                    return;

                SetValue(HasFABProperty, value);

                OnPropertyChanged();

            }
            get
            {
                return (bool)GetValue(HasFABProperty);
            }
        }

        /// <summary>
        /// Recycles row cells by default; the other constructor lets the caller choose a strategy.
        /// </summary>
        public SiGroupedListView() : base(ListViewCachingStrategy.RecycleElement)
        {
            InitializeComponent();
        }

        public SiGroupedListView(ListViewCachingStrategy strategy) : base(strategy)
        {
            InitializeComponent();
        }
    }
}
