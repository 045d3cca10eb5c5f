/*
 * Formats a Size as width, " x ", then height, each number via ToCulturedString.
 */
using ControlExtensions;
using OpenCvSharp;

namespace ImageInterface
{
    public static class SizeTextGetter
    {
        public static string GetSizeText(this Size size)
        {
            return size.Width.ToCulturedString() + " x " + size.Height.ToCulturedString();
        }
    }
}
