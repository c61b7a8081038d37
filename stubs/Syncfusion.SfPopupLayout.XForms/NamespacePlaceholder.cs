// Stand-in for the Syncfusion.SfPopupLayout.XForms namespace (Syncfusion.SfPopupLayout.XForms, not
// served here). The code imports the namespace but uses nothing from it, so it only needs to
// exist; the popup layout itself is in Syncfusion.XForms.PopupLayout.
namespace Syncfusion.SfPopupLayout.XForms
{
    internal static class NamespacePlaceholder
    {
    }
}
