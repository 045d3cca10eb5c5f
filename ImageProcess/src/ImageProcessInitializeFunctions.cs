/*
 * Builds images either from scratch or from a copy: a new constant-filled image, a copy with a
 * region or the masked pixels overwritten, or a clone of a reference image. Each method works on a
 * new or cloned Mat, so no input image is modified.
 */
using OpenCvSharp;
using ImageInterface;

namespace ImageProcess;

[ImageProcessCategory("ImageProcess_Category_Initialize", 1)]
public static class ImageProcessInitializeFunctions
{
    [ImageProcess("ImageProcess_Method_CreateNew")]
    public static MatWrapper CreateNew(
        [ImageNumericParameter(1024)] int width,
        [ImageNumericParameter(768)] int height,
        [ImageEnumParameter(BitDepth.CV_8U)] BitDepth bitDepth,
        [ImageNumericParameter(3, 1, 1, 4)] int channels,
        Scalar value)
    {
        // Channels 1 to 4 match the lookup table. For example, CV_8U with 3 channels gives
        // CV_8UC3, filled with value.
        var matType = bitDepth.ToMatType(channels);
        return new MatWrapper(new Mat(new Size(width, height), matType, value));
    }

    [ImageProcess("ImageProcess_Method_CopyAndSetTo", "ImageProcess_Parameter_ByRoi")]
    public static MatWrapper CopyAndSetToByRoi(MatWrapper source, IImageProcessParameterRoiDecider roi, Scalar value)
    {
        var result = source.Mat.Clone();
        // For example, a requested (-10,-10,50,50) on a 100×100 image is clipped to (0,0,40,40).
        var roiRect = roi.GetRoi(source.Size()).Intersect(new Rect(0, 0, source.Width, source.Height));
        // The submatrix shares the cloned buffer, so SetTo writes into the result; the region is
        // clipped to the image, and an empty intersection sets nothing.
        if (roiRect.Width > 0 && roiRect.Height > 0)
        {
            using var roiMat = new Mat(result, roiRect);
            roiMat.SetTo(value);
        }

        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_CopyAndSetTo", "ImageProcess_Parameter_ByMaskImage")]
    public static MatWrapper CopyAndSetToByMaskImage(MatWrapper source, MatWrapper maskImage, Scalar value)
    {
        var result = source.Mat.Clone();
        // Only pixels where the mask is non-zero take the value; OpenCV expects an 8-bit mask of
        // the same size as the source.
        result.SetTo(value, maskImage.Mat);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_CopyReference")]
    public static MatWrapper CopyReference(
        [ImageReference()] MatWrapper referenceImage)
    {
        return referenceImage.Clone();
    }
}
