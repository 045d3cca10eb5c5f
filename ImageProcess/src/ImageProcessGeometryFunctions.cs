/*
 * Geometric transforms: cropping to a region, shifting with a fill colour, resizing, flipping and
 * quarter-turn rotation. Region-based methods ask the ROI decider for a rectangle against the
 * source size and clip it to the image bounds before touching any pixels. Every method returns a
 * new MatWrapper built from a new or cloned Mat.
 */
using OpenCvSharp;
using ImageInterface;

namespace ImageProcess;

[ImageProcessCategory("ImageProcess_Category_Geometry", 10)]
public static class ImageProcessGeometryFunctions
{
    [ImageProcess("ImageProcess_Method_Crop")]
    public static MatWrapper Crop(MatWrapper source, IImageProcessParameterRoiDecider roi)
    {
        var requestedRoi = roi.GetRoi(source.Size());
        var clippedRoi = requestedRoi.Intersect(new Rect(0, 0, source.Width, source.Height));
        // Clone copies the pixels, so the result does not share the source buffer.
        return new MatWrapper(source.Mat[clippedRoi].Clone());
    }

    [ImageProcess("ImageProcess_Method_Translate")]
    public static MatWrapper Translate(MatWrapper source,
        [ImageNumericParameter(0)] int x,
        [ImageNumericParameter(0)] int y,
        Scalar backgroundValue)
    {
        return TranslateCore(source, x, y, backgroundValue);
    }

    public static MatWrapper TranslateCore(MatWrapper source, int x, int y, Scalar backgroundValue)
    {
        // The output starts fully filled with backgroundValue, so any pixel the shifted image does
        // not cover keeps that colour.
        var result = new Mat(source.Mat.Size(), source.Mat.Type(), backgroundValue);
        var destinationRoi = (new Rect(x, y, source.Width, source.Height)).
            Intersect(new Rect(0, 0, source.Width, source.Height));
        if(destinationRoi.Width > 0 && destinationRoi.Height > 0)
        {
            // Worked case: a 100×80 source with x=30 and y=-10 gives destination (30,0,70,70) and
            // source (0,10,70,70). A shift of the full width or more leaves only background.
            var sourceRoi = new Rect(destinationRoi.X - x, destinationRoi.Y - y, destinationRoi.Width, destinationRoi.Height);
            source.Mat[sourceRoi].CopyTo(result[destinationRoi]);
        }

        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Resize")]
    public static MatWrapper ResizeByWidthAndHeight(MatWrapper source,
        [ImageNumericParameter(1024, 1, 1, int.MaxValue)] int width,
        [ImageNumericParameter(768, 1, 1, int.MaxValue)] int height,
        [ImageEnumParameter(InterpolationFlags.Linear)] InterpolationFlags interpolationFlags)
    {
        var size = new ResizeSizeParameterBySize(new Size(width, height));
        return Resize(source, size, interpolationFlags);
    }

    private static MatWrapper Resize(MatWrapper source, IResizeSizeParameter size, InterpolationFlags interpolationFlags)
    {
        var result = new Mat();
        // OpenCV uses the target Size when it is non-zero and otherwise scales by Fx and Fy.
        Cv2.Resize(source.Mat, result, size.Size, size.Fx, size.Fy, interpolationFlags);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Flip")]
    public static MatWrapper Flip(MatWrapper source,
        [ImageEnumParameter(FlipMode.X)] FlipMode flipMode)
    {
        var result = new Mat();
        // FlipMode.X mirrors the image top to bottom.
        Cv2.Flip(source.Mat, result, flipMode);
        return new MatWrapper(result);
    }
    
    [ImageProcess("ImageProcess_Method_Rotate")]
    public static MatWrapper Rotate90Degree(MatWrapper source,
        [ImageEnumParameter(RotateFlags.Rotate90Clockwise)] RotateFlags rotateFlags)
    {
        var result = new Mat();
        Cv2.Rotate(source.Mat, result, rotateFlags);
        return new MatWrapper(result);
    }
}
