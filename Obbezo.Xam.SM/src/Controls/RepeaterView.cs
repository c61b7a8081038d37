using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Stack of views made from ItemTemplate, one per item of ItemsSource, each bound to its item.
    /// A template may give a View or a ViewCell, whose View is used. The stack is rebuilt when the
    /// source or template changes, or when an observable source changes.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null, propertyChanged: ItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, propertyChanged: (b, o, n) => (b as RepeaterView).Populate());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        static void ItemsSourceChanged(BindableObject bindable, object oldVal, object newVal)
        {
            var repeater = bindable as RepeaterView;
            if (oldVal is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= repeater.Source_CollectionChanged;
            if (newVal is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += repeater.Source_CollectionChanged;
            repeater.Populate();
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        private void Populate()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View;
                if (view == null)
                    continue;
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
