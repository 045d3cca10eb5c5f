/*
 * Wraps OpenCV dilation and erosion as processing methods in category order 30. Both build a
 * square structuring element of the chosen shape, run the operation into a new Mat for the given
 * iterations and border type, and hand that Mat to a new MatWrapper. The element is disposed when
 * the method returns, and the source Mat is not changed. The parameter attributes give Rect and
 * Constant as the default shape and border.
 */
using ImageInterface;
using OpenCvSharp;

namespace ImageProcess;

[ImageProcessCategory("ImageProcess_CategoryMorphology",
    30)]
public static class ImageProcessMorphologyFunctions
{
    [ImageProcessAttribute(
        "ImageProcess_Method_Dilate")]
    public static MatWrapper Dilate(
        MatWrapper source,
        [ImageEnumParameter(MorphShapes.Rect)]
        MorphShapes shape,
        [ImageKernelSizeParameter] int kernelSize,
        [ImageNumericParameter(1, 1, 1, 100)] int iterations,
        [ImageEnumParameter(BorderTypes.Constant)]
        BorderTypes borderType
    )
    {
        var dest = new Mat();
        // The kernel is always square, so kernelSize 5 gives a 5x5 element.
        using var element = Cv2.GetStructuringElement(shape, new Size(kernelSize, kernelSize));
        Cv2.Dilate(source.Mat, dest, element, iterations: iterations, borderType: borderType);
        return new MatWrapper(dest);
    }

    [ImageProcessAttribute("ImageProcess_Method_Erode")]
    public static MatWrapper Erode(
        MatWrapper source,
        [ImageEnumParameter(MorphShapes.Rect)]
        MorphShapes shape,
        [ImageKernelSizeParameter] int kernelSize,
        [ImageNumericParameter(1, 1, 1, 100)] int iterations,
        [ImageEnumParameter(BorderTypes.Constant)]
        BorderTypes borderType
    )
    {
        var dest = new Mat();
        // Same element as in Dilate, so both operations read their shape and size parameters
        // alike.
        using var element = Cv2.GetStructuringElement(shape, new Size(kernelSize, kernelSize));
        Cv2.Erode(source.Mat, dest, element, iterations: iterations, borderType: borderType);
        return new MatWrapper(dest);
    }
}
