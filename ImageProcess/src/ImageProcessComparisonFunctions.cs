/*
 * Comparison operations that each wrap a single OpenCV call and return the output in a new
 * MatWrapper, leaving the source untouched.
 */
using ImageInterface;
using OpenCvSharp;

namespace ImageProcess;

[ImageProcessCategory("ImageProcess_Category_Compare", 32)]
public static class ImageProcessComparisonFunctions
{
    /// <summary>
    /// Shares its group key with CompareWithImage; the parameter key tells the two variants apart.
    /// </summary>
    [ImageProcess("ImageProcess_Method_Compare", "ImageProcess_Parameter_Value")]
    public static MatWrapper CompareWithValue(MatWrapper source,
        [ImageNumericParameter(0)] double value,
        [ImageEnumParameter(CmpTypes.EQ)] CmpTypes comparisonType)
    {
        var result = new Mat();
        // Cv2.Compare writes an 8-bit mask for each channel, with 255 where the comparison holds
        // and 0 elsewhere.
        Cv2.Compare(source.Mat, value, result, comparisonType);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Compare", "ImageProcess_Parameter_Image")]
    public static MatWrapper CompareWithImage(MatWrapper source, MatWrapper target,
        [ImageEnumParameter(CmpTypes.EQ)] CmpTypes comparisonType)
    {
        Mat result = new();
        Cv2.Compare(source.Mat, target.Mat, result, comparisonType);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Threshold")]
    public static MatWrapper Threshold(MatWrapper source,
        [ImageNumericParameter(127)] double threshold,
        [ImageNumericParameter(255)] double maxValue,
        [ImageEnumParameter(ThresholdTypes.Binary)] ThresholdTypes type)
    {
        Mat result = new();
        // With Binary, a threshold of 127 and a maxValue of 255, a pixel of 128 becomes 255 and a
        // pixel of 127 becomes 0.
        Cv2.Threshold(source.Mat, result, threshold, maxValue, type);
        return new MatWrapper(result);
    }
}
