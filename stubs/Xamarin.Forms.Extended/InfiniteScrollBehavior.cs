// Stand-in for the Xamarin.Forms.Extended package (not served here). The code imports its
// namespace but uses none of it, so this placeholder only makes the namespace exist.
namespace Xamarin.Forms.Extended
{
    public static class InfiniteScrollBehavior
    {
    }
}
