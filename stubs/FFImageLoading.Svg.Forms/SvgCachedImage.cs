// Stand-in for Xamarin.FFImageLoading.Svg.Forms (not served): an SVG image is a plain Image.
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : Image
    {
    }
}
