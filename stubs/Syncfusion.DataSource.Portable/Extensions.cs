// Stand-in for the Syncfusion.DataSource.Extensions namespace (Syncfusion.DataSource.Portable,
// not served here). The code imports the namespace but uses nothing from it, so it only needs to
// exist.
namespace Syncfusion.DataSource.Extensions
{
    internal static class NamespacePlaceholder
    {
    }
}
