using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Behaviors
{
    /// <summary>
    /// Clears a list's selection right after an item is picked, so the same row can be picked
    /// again and no row stays highlighted. The view models ignore the null this sets.
    /// </summary>
    public class ListViewDeselectBehavior : Behavior<ListView>
    {
        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ItemSelected += ListView_ItemSelected;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.ItemSelected -= ListView_ItemSelected;
            base.OnDetachingFrom(bindable);
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
                ((ListView)sender).SelectedItem = null;
        }
    }
}
