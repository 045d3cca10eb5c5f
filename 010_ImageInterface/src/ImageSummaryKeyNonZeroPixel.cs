using System.Runtime.Serialization;
using OpenCvSharp;

namespace ImageInterface;

/// <summary>
/// Number of pixels whose value is not zero; counted directly, so it needs no factory data. Stateless: all instances are equal.
/// </summary>
[DataContract(Name = "ImageSummaryKeyNonZeroPixel", Namespace = "")]
public class ImageSummaryKeyNonZeroPixel : IImageSummaryKey
{
    public string Id => "NonZeroPixel";

    public string Name => ImageDebuggerResource.Properties.Resources.Text_NonZeroPixelCount;

    public double GetValue(ImageSummarySource source, Mat oneChannel) => Cv2.CountNonZero(oneChannel);

    public IImageSummaryFactory CreateFactory() => new ImageSummaryFactoryNull();

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        return obj.GetType() == GetType();
    }

    public override int GetHashCode() => 0;
}
