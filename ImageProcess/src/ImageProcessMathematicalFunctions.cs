/*
 * Arithmetic operations discovered by reflection as one category with order value 20. Most come as
 * a scalar variant and an image variant that share the first attribute string. Numeric parameters
 * carry an ImageNumericParameter default, which the enumerator turns into invariant-culture
 * default text. Each method returns a newly allocated result wrapped in MatWrapper.
 */
using ImageInterface;
using OpenCvSharp;

namespace ImageProcess;

[ImageProcessCategory("ImageProcess_Category_Mathematical", 20)]
public static class ImageProcessMathematicalFunctions
{
    [ImageProcess("ImageProcess_Method_Add", "ImageProcess_Parameter_Scalar")]
    public static MatWrapper AddScalar(MatWrapper source, Scalar scalar)
    {
        var result = new Mat();
        Cv2.Add(source.Mat, scalar, result);
        return new MatWrapper(result);
    }
    
    [ImageProcess("ImageProcess_Method_Add", "ImageProcess_Parameter_Image")]
    public static MatWrapper AddImage(MatWrapper source1, MatWrapper source2)
    {
        var result = new Mat();
        Cv2.Add(source1.Mat, source2.Mat, result);
        return new MatWrapper(result);
    }
    
    [ImageProcess("ImageProcess_Method_Subtract", "ImageProcess_Parameter_Scalar")]
    public static MatWrapper SubtractScalar(MatWrapper source, Scalar scalar)
    {
        var result = new Mat();
        Cv2.Subtract(source.Mat, scalar, result);
        return new MatWrapper(result);
    }
    
    [ImageProcess("ImageProcess_Method_Subtract", "ImageProcess_Parameter_Image")]
    public static MatWrapper SubtractImage(MatWrapper source1, MatWrapper source2)
    {
        var result = new Mat();
        Cv2.Subtract(source1.Mat, source2.Mat, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Multiply", "ImageProcess_Parameter_Scalar")]
    public static MatWrapper MultiplyScalar(MatWrapper source, Scalar scalar)
    {
        var result = new Mat();
        Cv2.Multiply(source.Mat, scalar, result);
        return new MatWrapper(result);
    }
    
    [ImageProcess("ImageProcess_Method_Multiply", "ImageProcess_Parameter_Image")]
    public static MatWrapper MultiplyImage(MatWrapper source1, MatWrapper source2)
    {
        var result = new Mat();
        Cv2.Multiply(source1.Mat, source2.Mat, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Divide", "ImageProcess_Parameter_Scalar")]
    public static MatWrapper DivideScalar(MatWrapper source, Scalar scalar)
    {
        var result = new Mat();
        Cv2.Divide(source.Mat, scalar, result);
        return new MatWrapper(result);
    }
    
    [ImageProcess("ImageProcess_Method_Divide", "ImageProcess_Parameter_Image")]
    public static MatWrapper DivideImage(MatWrapper source1, MatWrapper source2)
    {
        var result = new Mat();
        Cv2.Divide(source1.Mat, source2.Mat, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Abs")]
    public static MatWrapper Abs(MatWrapper source) =>
        new MatWrapper(Cv2.Abs(source.Mat).ToMat());
    
    [ImageProcess("ImageProcess_Method_AbsDiff", "ImageProcess_Parameter_Scalar")]
    public static MatWrapper AbsDiffScalar(MatWrapper source, Scalar scalar)
    {
        var absDiff = new Mat();
        Cv2.Absdiff(source.Mat, scalar, absDiff);
        return new MatWrapper(absDiff);
    }
    
    [ImageProcess("ImageProcess_Method_AbsDiff", "ImageProcess_Parameter_Image")]
    public static MatWrapper AbsDiffImage(MatWrapper source1, MatWrapper source2)
    {
        var absDiff = new Mat();
        Cv2.Absdiff(source1.Mat, source2.Mat, absDiff);
        return new MatWrapper(absDiff);
    }

    [ImageProcess("ImageProcess_Method_AddWeighted")]
    public static MatWrapper AddWeighted(MatWrapper source1, 
        [ImageNumericParameter(0.5)]double alpha, MatWrapper source2, 
        [ImageNumericParameter(0.5)]double beta, 
        [ImageNumericParameter(0)]double gamma)
    {
        var result = new Mat();
        Cv2.AddWeighted(source1.Mat, alpha, source2.Mat, beta, gamma, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Sqrt")]
    public static MatWrapper Sqrt(MatWrapper source)
    {
        var result = new Mat();
        Cv2.Sqrt(source.Mat, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Pow")]
    public static MatWrapper Pow(MatWrapper source, [ImageNumericParameter(1)]double power)
    {
        var result = new Mat();
        Cv2.Pow(source.Mat, power, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Exp")]
    public static MatWrapper Exp(MatWrapper source)
    {
        var result = new Mat();
        Cv2.Exp(source.Mat, result);
        return new MatWrapper(result);
    }

    [ImageProcess("ImageProcess_Method_Log")]
    public static MatWrapper Log(MatWrapper source)
    {
        var result = new Mat();
        Cv2.Log(source.Mat, result);
        return new MatWrapper(result);
    }
}
