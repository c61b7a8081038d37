// Stand-in for the Syncfusion.XForms.BadgeView namespace (Syncfusion.SfBadgeView.XForms, not
// served here). The code imports the namespace but uses nothing from it, so it only needs to
// exist.
namespace Syncfusion.XForms.BadgeView
{
    internal static class NamespacePlaceholder
    {
    }
}
