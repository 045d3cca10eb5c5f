using System.Runtime.Serialization;
using OpenCvSharp;

namespace ImageInterface;

/// <summary>
/// Median (named by Text_Median): the 50th percentile of the percentile histogram, so it shares
/// the percentile factory. Stateless: all instances are equal.
/// </summary>
[DataContract(Name = "ImageSummaryKeyMod", Namespace = "")]
public class ImageSummaryKeyMod : IImageSummaryKey
{
    public string Id => "Mod";

    public string Name => ImageDebuggerResource.Properties.Resources.Text_Median;

    public double GetValue(ImageSummarySource source, Mat oneChannel) => source.GetPercentileValues().GetPercentileValue(50);

    public IImageSummaryFactory CreateFactory() => new ImageSummaryPercentileFactory();

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        return obj.GetType() == GetType();
    }

    public override int GetHashCode() => 0;
}
