// Stand-in for the Syncfusion.SfComboBox.XForms namespace (Syncfusion.SfComboBox.XForms, not
// served here). The code imports the namespace but uses nothing from it, so it only needs to
// exist; the combo box itself is in Syncfusion.XForms.ComboBox.
namespace Syncfusion.SfComboBox.XForms
{
    internal static class NamespacePlaceholder
    {
    }
}
