// Stand-in for FFImageLoading.Svg.Forms: the code only imports the namespace; SvgCachedImage is the
// CachedImage that shows SVG pictures (which the console platform does not draw).
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
