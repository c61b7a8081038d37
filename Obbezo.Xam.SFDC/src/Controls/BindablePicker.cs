using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Controls
{
    /// <summary>
    /// A picker whose choices and chosen value are bound: ItemsSourceProperty and
    /// SelectedItemProperty are Xamarin.Forms Picker's own bindable properties, and each item is
    /// shown by its ToString().
    /// </summary>
    public class BindablePicker : Picker
    {
    }
}
