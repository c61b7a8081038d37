/*
 * A view cell exposing a bindable object property, ParentBindingContext, alongside its own binding
 * context.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Controls
{
    public class BaseViewCell : ViewCell
    {
        /// <summary>
        /// Defaults to null; binding flows one way into the cell.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext),
            typeof(object),
            typeof(BaseViewCell),
            default(object),
            BindingMode.OneWay);

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set
            {
                if (Equals(ParentBindingContext, value))
                {
                    return;
                }

                SetValue(ParentBindingContextProperty, value);
                // With no argument, the caller's member name, ParentBindingContext, is reported;
                // SetValue already raises its own change event.
                OnPropertyChanged();
            }
        }
    }
}
