// Stand-in for Syncfusion's SfAccordion (Syncfusion.Expander.XForms, not served here): a stack of
// items, each a Header that is always shown and a Content shown while the item IsExpanded. In
// Single mode, expanding one item collapses the others. Headers and contents take the
// accordion's binding context.
// For the console platform: a tap on a header flips that item's IsExpanded.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.XForms.Accordion
{
    public enum ExpandMode
    {
        Single,
        Multiple,
    }

    public class SfAccordion : View
    {
        public static readonly BindableProperty ExpandModeProperty =
            BindableProperty.Create(nameof(ExpandMode), typeof(ExpandMode), typeof(SfAccordion), ExpandMode.Single);

        public SfAccordion()
        {
            Items = new ObservableCollection<AccordionItem>();
            Items.CollectionChanged += OnItemsChanged;
        }

        public ExpandMode ExpandMode
        {
            get => (ExpandMode)GetValue(ExpandModeProperty);
            set => SetValue(ExpandModeProperty, value);
        }

        public ObservableCollection<AccordionItem> Items { get; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var item in Items)
                SetInheritedBindingContext(item, BindingContext);
        }

        /// <summary>
        /// Expanding or collapsing items here raises no Expanding, Expanded, Collapsing or
        /// Collapsed events and plays no animation, unlike the library's accordion. Only the
        /// IsExpanded values and their bindings change.
        /// </summary>
        internal void OnItemExpanded(AccordionItem expanded)
        {
            if (ExpandMode != ExpandMode.Single)
                return;
            foreach (var item in Items)
            {
                if (item != expanded)
                    item.IsExpanded = false;
            }
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (AccordionItem item in e.OldItems)
                {
                    if (item.Parent == this)
                        item.Parent = null;
                }
            }
            if (e.NewItems != null)
            {
                foreach (AccordionItem item in e.NewItems)
                {
                    item.Parent = this;
                    SetInheritedBindingContext(item, BindingContext);
                    if (item.IsExpanded)
                        OnItemExpanded(item);
                }
            }
        }
    }

    public class AccordionItem : View
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(AccordionItem), null,
                propertyChanged: (b, o, n) => ((AccordionItem)b).Adopt((View)o, (View)n));

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(AccordionItem), null,
                propertyChanged: (b, o, n) => ((AccordionItem)b).Adopt((View)o, (View)n));

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(AccordionItem), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) =>
                {
                    if ((bool)n && ((AccordionItem)b).Parent is SfAccordion accordion)
                        accordion.OnItemExpanded((AccordionItem)b);
                });

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Header != null)
                SetInheritedBindingContext(Header, BindingContext);
            if (Content != null)
                SetInheritedBindingContext(Content, BindingContext);
        }

        private void Adopt(View oldView, View newView)
        {
            if (oldView != null && oldView.Parent == this)
                oldView.Parent = null;
            if (newView != null)
            {
                newView.Parent = this;
                SetInheritedBindingContext(newView, BindingContext);
            }
        }
    }
}
