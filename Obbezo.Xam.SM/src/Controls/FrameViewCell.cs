using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// List cell that shows its content as a card: the content goes inside a Frame, which takes the
    /// app's Frame style (shadow, padding and margin).
    /// </summary>
    [ContentProperty(nameof(FrameContent))]
    public class FrameViewCell : BaseViewCell
    {
        public static readonly BindableProperty FrameContentProperty = BindableProperty.Create(nameof(FrameContent), typeof(View), typeof(FrameViewCell), null, propertyChanged: FrameContentChanged);

        private readonly Frame _frame;

        public FrameViewCell()
        {
            _frame = new Frame();
            View = _frame;
        }

        public View FrameContent
        {
            get { return (View)GetValue(FrameContentProperty); }
            set { SetValue(FrameContentProperty, value); }
        }

        static void FrameContentChanged(BindableObject bindable, object oldVal, object newVal)
        {
            (bindable as FrameViewCell)._frame.Content = (View)newVal;
        }
    }
}
