/*
 * Builds a BGR lookup table of 256 rows and one column, running from blue to red, for use with
 * Cv2.LUT on gray difference levels.
 */
using OpenCvSharp;

namespace ImageInterface;

public static class ColorGradationMapCreator
{
    public static MatWrapper CreateColorMap()
    {
        var result = new MatWrapper(new Size(1, 256), MatType.CV_8UC3);
        for (var i = 0; i < 256; i++)
        {
            // ブルー（240度）からレッド（0度）までの色相をマッピング
            var hue = (byte)(240.0 * (1.0 - i / 255.0) / 2.0);
            byte saturation = 255; // 彩度を最大に設定
            byte value = 255;      // 明度を最大に設定

            // HSVからBGRに変換してマップに設定
            Vec3b rgb;
            using (var mat = new Mat())
            {
                using (var color = new Mat(1, 1, MatType.CV_8UC3, new Scalar(hue, saturation, value)))
                {
                    Cv2.CvtColor(color, mat, ColorConversionCodes.HSV2BGR);
                    rgb = mat.At<Vec3b>(0, 0);
                }
            }
            result.Mat.Set(i, 0, rgb);
        }

        return result;
    }
}
