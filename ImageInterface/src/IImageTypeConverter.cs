/*
 * Conversions tied to the source image type: render to 8-bit three-channel within a value range,
 * convert to float, describe a point as text, and report the image type and bits converter.
 */
using ControlExtensions;
using OpenCvSharp;

namespace ImageInterface
{
    /// <summary>
    /// 変換前のImageタイプに特有の変換処理を行うためのIF
    /// </summary>
    public interface IImageTypeConverter
    {
        void To8Uc3Image(MatWrapper result, Range<double> range);
        void ToFloatImage(Mat result);
        string[] GetPointText(Point point);
        ImageType GetImageType();
        IImageBitsConverter ImageBitsConverter { get; }
    }
}
