using System.Runtime.Serialization;
using OpenCvSharp;

namespace ImageInterface;

/// <summary>
/// Population standard deviation of the channel. Stateless: all instances are equal.
/// </summary>
[DataContract(Name = "ImageSummaryKeyStdDev", Namespace = "")]
public class ImageSummaryKeyStdDev : IImageSummaryKey
{
    public string Id => "StdDev";

    public string Name => ImageDebuggerResource.Properties.Resources.Text_StdDev;

    public double GetValue(ImageSummarySource source, Mat oneChannel) => source.GetMeanStdDev().StdDev;

    public IImageSummaryFactory CreateFactory() => new ImageSummaryMeanStdDevFactory();

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        return obj.GetType() == GetType();
    }

    public override int GetHashCode() => 0;
}
