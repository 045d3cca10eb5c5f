/*
 * Smoothing filters that take a source image and return a new filtered MatWrapper. Several
 * variants share one group key and differ only in how the kernel is given: as a square size, as a
 * width and height, as sigmas, or as both sizes and sigmas. Border handling defaults to
 * BorderTypes.Default wherever it is a parameter.
 */
using ImageInterface;
using OpenCvSharp;

namespace ImageProcess;

[ImageProcessCategory("ImageProcess_Category_Filter", 11)]
public static class ImageProcessFilterFunctions
{
    [ImageProcess("ImageProcess_Method_Blur", "ImageProcess_Parameter_BySize")]
    public static MatWrapper BlurBySize(MatWrapper source,
        [ImagePositiveIntParameter()] int kernelSize,
        [ImageEnumParameter(BorderTypes.Default)] BorderTypes borderType)
    {
        Mat result = new();
        // Anchor (-1, -1) puts the anchor at the kernel centre, so a kernelSize of 5 averages a
        // 5×5 box around each pixel.
        Cv2.Blur(source.Mat, result, new Size(kernelSize, kernelSize), new Point(-1, -1), borderType);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Blur", "ImageProcess_Parameter_BySizeWh")]
    public static MatWrapper BlurBySizeWh(MatWrapper source,
        [ImagePositiveIntParameter()] int kernelSizeWidth,
        [ImagePositiveIntParameter()] int kernelSizeHeight,
        [ImageEnumParameter(BorderTypes.Default)] BorderTypes borderType)
    {
        Mat result = new();
        // Width and height are set independently here. For example, 9 by 1 smooths only along
        // rows.
        Cv2.Blur(source.Mat, result, new Size(kernelSizeWidth, kernelSizeHeight), new Point(-1, -1), borderType);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_GaussianBlur", "ImageProcess_Parameter_BySigma")]
    public static MatWrapper GaussianBlurBySigma(MatWrapper source,
        [ImageNumericParameter(1)] double sigma,
        [ImageEnumParameter(BorderTypes.Default)] BorderTypes borderType)
    {
        Mat result = new();
        // A kernel size of (0, 0) makes OpenCV derive the kernel from sigma, and the same sigma is
        // used on both axes.
        Cv2.GaussianBlur(source.Mat, result, new Size(0, 0), sigma, sigma, borderType);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_GaussianBlur", "ImageProcess_Parameter_BySigmaXy")]
    public static MatWrapper GaussianBlurBySigmaXy(MatWrapper source,
        [ImageNumericParameter(1)] double sigmaX,
        [ImageNumericParameter(1)] double sigmaY,
        [ImageEnumParameter(BorderTypes.Default)] BorderTypes borderType)
    {
        Mat result = new();
        // sigmaX and sigmaY can differ per axis, while the size of (0, 0) still lets OpenCV size
        // the kernel from them.
        Cv2.GaussianBlur(source.Mat, result, new Size(0, 0), sigmaX, sigmaY, borderType);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_GaussianBlur", "ImageProcess_Parameter_ByKernelSize")]
    public static MatWrapper GaussianBlurByKernelSize(MatWrapper source,
        [ImageKernelSizeParameter] int kernelSize,
        [ImageEnumParameter(BorderTypes.Default)] BorderTypes borderType)
    {
        Mat result = new();
        // Sigma 0 makes OpenCV compute sigma from the kernel size. GaussianBlur needs odd positive
        // sizes, which matches the 3, 5, 7 sequence of the kernel-size metadata.
        Cv2.GaussianBlur(source.Mat, result, new Size(kernelSize, kernelSize), 0, 0, borderType);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_GaussianBlur", "ImageProcess_Parameter_BySigmaAndKernelSize")]
    public static MatWrapper GaussianBlurBySigmaXyAndKernelSizeXy(MatWrapper source,
        [ImageNumericParameter(1)] double sigmaX,
        [ImageNumericParameter(1)] double sigmaY,
        [ImageKernelSizeParameter] int kernelSizeWidth,
        [ImageKernelSizeParameter] int kernelSizeHeight,
        [ImageEnumParameter(BorderTypes.Default)] BorderTypes borderType)
    {
        Mat result = new();
        // Both the kernel size and the sigmas are given explicitly here, so OpenCV derives
        // neither.
        Cv2.GaussianBlur(
            source.Mat, result, new Size(kernelSizeWidth, kernelSizeHeight), sigmaX, sigmaY, borderType);
        return new MatWrapper(result);
    }
    
    [ImageProcess("ImageProcess_Method_MedianBlur")]
    public static MatWrapper MedianBlur(MatWrapper source,
        [ImageKernelSizeParameter()] int kernelSize)
    {
        Mat result = new();
        // OpenCV's median filter needs an odd aperture; kernelSize is the side of that square
        // aperture.
        Cv2.MedianBlur(source.Mat, result, kernelSize);
        return new MatWrapper(result);
    }
    
    [ImageProcess("ImageProcess_Method_BilateralFilter")]
    public static MatWrapper BilateralFilter(MatWrapper source, 
        [ImageNumericParameter(9)] int kernelSize,
        [ImageNumericParameter(75)] double sigmaColor, 
        [ImageNumericParameter(75)] double sigmaSpace, 
        [ImageEnumParameter(BorderTypes.Default)] BorderTypes borderType)
    {
        Mat result = new();
        // kernelSize is the diameter of the pixel neighbourhood. Its metadata allows values at or
        // below 0, for which OpenCV derives the diameter from sigmaSpace.
        Cv2.BilateralFilter(source.Mat, result, kernelSize, sigmaColor, sigmaSpace, borderType);
        return new MatWrapper(result);
    }
}
