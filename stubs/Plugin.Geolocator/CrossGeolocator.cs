// Stand-in for the Xam.Plugin.Geolocator package (not served here). The code imports its namespace
// but uses none of it, so this placeholder only makes the namespace exist.
namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
    }
}
