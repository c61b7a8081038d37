using Xamarin.Forms;

namespace Obbezo.Xam.SM.Behaviours
{
    /// <summary>
    /// Clears a list's selection once a row has been tapped, after the selection has reached the
    /// bound SelectedItem, so no row stays highlighted and the same row can be tapped again.
    /// </summary>
    public class ListViewDeselectBehavior : Behavior<ListView>
    {
        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ItemTapped += ListView_ItemTapped;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.ItemTapped -= ListView_ItemTapped;
            base.OnDetachingFrom(bindable);
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
