// Stand-in for FFImageLoading.Svg.Forms: an SVG-capable image view, here a plain Image.
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : Image
    {
    }
}
