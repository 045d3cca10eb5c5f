/*
 * Exposes bitwise operations as image-process methods that are discovered by reflection through
 * their attributes. The category attribute groups them under one display name with order value 31.
 * Each operation has a scalar variant and an image variant that share the first attribute string
 * and differ in the second. Every method allocates a new Mat, lets OpenCV write the result into it
 * and returns it wrapped.
 */
using ImageInterface;
using OpenCvSharp;

namespace ImageProcess;

[ImageProcessCategory("ImageProcess_Category_Logical", 31)]
public static class ImageProcessLogicalFunctions
{
    [ImageProcess("ImageProcess_Method_BitwiseAnd", "ImageProcess_Parameter_Scalar")]
    public static MatWrapper BitwiseAndScalar(MatWrapper source, Scalar scalar)
    {
        var result = new Mat();
        Cv2.BitwiseAnd(source.Mat, scalar, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_BitwiseAnd", "ImageProcess_Parameter_Image")]
    public static MatWrapper BitwiseAndImage(MatWrapper source1, MatWrapper source2)
    {
        var result = new Mat();
        Cv2.BitwiseAnd(source1.Mat, source2.Mat, result);
        return new MatWrapper(result);
    }
    
    [ImageProcess("ImageProcess_Method_BitwiseOr", "ImageProcess_Parameter_Scalar")]
    public static MatWrapper BitwiseOrScalar(MatWrapper source, Scalar scalar)
    {
        var result = new Mat();
        Cv2.BitwiseOr(source.Mat, scalar, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_BitwiseOr", "ImageProcess_Parameter_Image")]
    public static MatWrapper BitwiseOrImage(MatWrapper source1, MatWrapper source2)
    {
        var result = new Mat();
        Cv2.BitwiseOr(source1.Mat, source2.Mat, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_BitwiseXor", "ImageProcess_Parameter_Scalar")]
    public static MatWrapper BitwiseXorScalar(MatWrapper source, Scalar scalar)
    {
        var result = new Mat();
        Cv2.BitwiseXor(source.Mat, scalar, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_BitwiseXor", "ImageProcess_Parameter_Image")]
    public static MatWrapper BitwiseXorImage(MatWrapper source1, MatWrapper source2)
    {
        var result = new Mat();
        Cv2.BitwiseXor(source1.Mat, source2.Mat, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_BitwiseNot")]
    public static MatWrapper BitwiseNot(MatWrapper source)
    {
        var result = new Mat();
        Cv2.BitwiseNot(source.Mat, result);
        return new MatWrapper(result);
    }
}
