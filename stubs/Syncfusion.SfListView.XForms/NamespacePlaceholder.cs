// Stand-in for the Syncfusion.SfListView.XForms namespace (Syncfusion.SfListView.XForms, not
// served here). The code imports the namespace but uses nothing from it, so it only needs to
// exist; the list control itself is in Syncfusion.ListView.XForms.
namespace Syncfusion.SfListView.XForms
{
    internal static class NamespacePlaceholder
    {
    }
}
