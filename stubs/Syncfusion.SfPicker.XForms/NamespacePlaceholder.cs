// Stand-in for the Syncfusion.XForms.Picker namespace (Syncfusion.SfPicker.XForms, not served
// here). The code imports the namespace but uses nothing from it, so it only needs to exist; the
// picker itself is in Syncfusion.SfPicker.XForms.
namespace Syncfusion.XForms.Picker
{
    internal static class NamespacePlaceholder
    {
    }
}
