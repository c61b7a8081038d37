// Stand-in for the Syncfusion.XForms.AutoComplete namespace (Syncfusion.SfAutoComplete.XForms, not
// served here). The code imports the namespace but uses nothing from it, so it only needs to
// exist.
namespace Syncfusion.XForms.AutoComplete
{
    internal static class NamespacePlaceholder
    {
    }
}
