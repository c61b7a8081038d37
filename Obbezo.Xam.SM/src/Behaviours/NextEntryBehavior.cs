/*
 * Chains entries for keyboard navigation: when the attached entry raises Completed, focus moves to
 * the element bound to NextEntry.
 */
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Behaviours
{
    /// <summary>
    /// Moves the focus to NextEntry when the user completes the attached entry.
    /// </summary>
    public class NextEntryBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty NextEntryProperty = BindableProperty.Create(nameof(NextEntry), typeof(VisualElement), typeof(NextEntryBehavior), null);

        public VisualElement NextEntry
        {
            get { return (VisualElement)GetValue(NextEntryProperty); }
            set { SetValue(NextEntryProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Completed += Entry_Completed;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.Completed -= Entry_Completed;
            base.OnDetachingFrom(bindable);
        }

        private void Entry_Completed(object sender, System.EventArgs e)
        {
            // With NextEntry unset nothing happens, so the last field of a chain can leave it
            // empty. The target may be any VisualElement, not only an Entry.
            NextEntry?.Focus();
        }
    }
}
