/*
 * A ListView that scrolls to an item instead of keeping it selected. A user selection is cleared
 * at once and the tapped item is passed to ScrollToCommand. A ViewModelEventToUICommandBehavior
 * also runs the same command when the event named TriggerEventName fires on the binding context,
 * and then the command scrolls to ActiveItem. The behavior is rebuilt whenever the binding context
 * or TriggerEventName changes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Obbezo.Xam.SFDC.Behaviors;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Controls
{
    public class TapScrollListView : ListView
    {
        public static readonly BindableProperty ActiveItemProperty = BindableProperty.Create(nameof(ActiveItem), typeof(object), typeof(ListView), default(object), BindingMode.TwoWay);
        public static readonly BindableProperty TriggerEventNameProperty = BindableProperty.Create(nameof(TriggerEventName), typeof(string), typeof(ListView), null, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(TriggerEventNameChanged), null, null, null);

        public string TriggerEventName
        {
            get => (string)GetValue(TriggerEventNameProperty);
            set
            {
				if (string.Equals(TriggerEventName, value, StringComparison.Ordinal)) return;
				SetValue(TriggerEventNameProperty, value);
                OnPropertyChanged(nameof(TriggerEventName));
            }
        }

        public object ActiveItem
        {
            get => GetValue(ActiveItemProperty);
            set
            {
                if (object.Equals(ActiveItem, value)) return;
				SetValue(ActiveItemProperty, value);
                OnPropertyChanged(nameof(ActiveItem));
            }
        }
		
        /// <summary>
        /// Uses the RecycleElement caching strategy, so cells are reused as rows scroll.
        /// </summary>
        public TapScrollListView() : base(ListViewCachingStrategy.RecycleElement) 
        {
			ItemSelected += TapScrollListView_ItemSelected;
            BindingContextChanged += TapScrollListView_BindingContextChanged;
            UpdateBehavior();
        }
        
        void TapScrollListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises ItemSelected again with null, and the null check below
            // ignores that second call.
            SelectedItem = null;
            if (e.SelectedItem != null)
            {
                // Wrapping the item in event args tells ScrollToCommand that this call came from a
                // tap and not from the behavior.
                ScrollToCommand.Execute(new SelectedItemChangedEventArgs(e.SelectedItem));
            }
        }

        void TapScrollListView_BindingContextChanged(object sender, EventArgs e)
        {
            UpdateBehavior();
        }

        static void TriggerEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only ever registered on TapScrollListView, so the cast matches the owner type.
            var control = bindable as TapScrollListView;
            control.UpdateBehavior();
        }

        void UpdateBehavior()
        {
            // Drops the old behavior before adding a new one, so only one is attached at a time.
            Behaviors.Remove(behavior);
            // Captures the current BindingContext and TriggerEventName, which is why both changes
            // call this method.
            behavior = new ViewModelEventToUICommandBehavior { EventName = TriggerEventName, BindingContext = BindingContext, Command = ScrollToCommand };
            Behaviors.Add(behavior);
        }

        ICommand ScrollToCommand
        {
            get
            {
                return new Command(async (item) =>
                {
                    // A parameter from the behavior that isn't SelectedItemChangedEventArgs falls
                    // back to ActiveItem.
                    var scrollToItem = (item != null && item is SelectedItemChangedEventArgs)
                        ? ((SelectedItemChangedEventArgs)item).SelectedItem
                        : ActiveItem;

                    if (scrollToItem != null)
                    {
                        // Waits 50 ms, then dispatches ScrollTo to the main thread, because the
                        // code after the await may not run there.
                        await Task.Delay(50);
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() => ScrollTo(scrollToItem, ScrollToPosition.MakeVisible, true));
                    }
                });
            }
        }
        ViewModelEventToUICommandBehavior behavior;
    }
}
