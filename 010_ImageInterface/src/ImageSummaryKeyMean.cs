using System.Runtime.Serialization;
using OpenCvSharp;

namespace ImageInterface;

/// <summary>
/// Mean value of the channel. Stateless: all instances are equal.
/// </summary>
[DataContract(Name = "ImageSummaryKeyMean", Namespace = "")]
public class ImageSummaryKeyMean : IImageSummaryKey
{
    public string Id => "Mean";

    public string Name => ImageDebuggerResource.Properties.Resources.Text_Mean;

    public double GetValue(ImageSummarySource source, Mat oneChannel) => source.GetMeanStdDev().Mean;

    public IImageSummaryFactory CreateFactory() => new ImageSummaryMeanStdDevFactory();

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        return obj.GetType() == GetType();
    }

    public override int GetHashCode() => 0;
}
