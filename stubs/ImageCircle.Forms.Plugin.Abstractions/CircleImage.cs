// Stand-in for the Xam.Plugins.Forms.ImageCircle package (not served here). XAML declares its
// namespace but uses no element of it, so this placeholder only gives the assembly and namespace.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
    }
}
