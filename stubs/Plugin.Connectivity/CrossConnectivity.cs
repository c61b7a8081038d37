// Stand-in for the Xam.Plugin.Connectivity package (not served here). The code imports its
// namespace but uses none of it (connectivity comes from Xamarin.Essentials), so this placeholder
// only makes the namespace exist.
namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
    }
}
