/*
 * A ListView subclass that adds two bindable properties, the string NoItemsText (default "No items
 * to display.") and the bool HasFAB (default false), both binding two-way by default. The
 * parameterless constructor uses the RecycleElement caching strategy, while the other constructor
 * takes the strategy as an argument.
 */
using System;
using FFImageLoading.Svg.Forms;
using FormsToolkit;
using Microsoft.AppCenter.Crashes;  
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiListView : ListView{
        #region Binding Properties
        public static readonly BindableProperty NoItemsTextProperty = BindableProperty.Create("NoItemsText",
            typeof(string),
            typeof(SiListView),
            "No items to display.",
            BindingMode.TwoWay);

        public string NoItemsText {
            get { return (string)GetValue(NoItemsTextProperty); }
            set {
                // An ordinal comparison means a change that differs only in letter case still
                // counts as a new value and is set.
                if (String.Equals(NoItemsText, value, StringComparison.Ordinal))
                    return;

                SetValue(NoItemsTextProperty, value);
                OnPropertyChanged("NoItemsText");
            }
        }

        public static readonly BindableProperty HasFABProperty = BindableProperty.Create("HasFAB",
            typeof(bool),
            typeof(SiListView),
            false,
            BindingMode.TwoWay);

        public bool HasFAB {
            get { return (bool)GetValue(HasFABProperty); }
            set {
                // Assigning the current value returns early, so no notification is raised.
                if (HasFAB == value)
                    return;

                SetValue(HasFABProperty, value);
                OnPropertyChanged("HasFAB");
            }
        }
        #endregion
        //
        // Main
        // 
        public SiListView() : base(ListViewCachingStrategy.RecycleElement) {
            InitializeComponent();
        }
        /// <summary>
        /// ListView only accepts its caching strategy through the base constructor, so this
        /// overload passes the strategy on.
        /// </summary>
        public SiListView(ListViewCachingStrategy strategy) : base(strategy) {
            InitializeComponent();
        }
    }
}
