using OpenCvSharp;

namespace ImageInterface;

/// <summary>
/// Owns one OpenCV Mat; the type name is stored in settings and scripts, so it keeps this name.
/// Dispose may run twice (an image can be released through two owners); Mat ignores the second call.
/// </summary>
public class MatWrapper : IDisposable
{
    private readonly Mat _mat;

    public MatWrapper() : this(new Mat())
    {
    }

    /// <summary>
    /// Takes ownership of the given Mat.
    /// </summary>
    public MatWrapper(Mat mat)
    {
        _mat = mat;
    }

    public MatWrapper(Size size, MatType type) : this(new Mat(size, type))
    {
    }

    public Mat Mat => _mat;
    public int Width => _mat.Width;
    public int Height => _mat.Height;
    public Size Size() => _mat.Size();
    public MatType Type() => _mat.Type();
    public bool Empty() => _mat.Empty();

    /// <summary>
    /// Deep copy of the pixels.
    /// </summary>
    public MatWrapper Clone() => new(_mat.Clone());

    public void Dispose() => _mat.Dispose();
}
