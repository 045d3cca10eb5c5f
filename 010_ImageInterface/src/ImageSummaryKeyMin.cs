using System.Runtime.Serialization;
using OpenCvSharp;

namespace ImageInterface;

/// <summary>
/// Smallest value of the channel. Stateless: all instances are equal.
/// </summary>
[DataContract(Name = "ImageSummaryKeyMin", Namespace = "")]
public class ImageSummaryKeyMin : IImageSummaryKey
{
    public string Id => "Min";

    public string Name => ImageDebuggerResource.Properties.Resources.Text_Min;

    public double GetValue(ImageSummarySource source, Mat oneChannel) => source.GetMinMax().Min;

    public IImageSummaryFactory CreateFactory() => new ImageSummaryMinMaxFactory();

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        return obj.GetType() == GetType();
    }

    public override int GetHashCode() => 0;
}
