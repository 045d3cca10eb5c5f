using System.Runtime.Serialization;
using OpenCvSharp;
using Properties = ImageDebuggerResource.Properties;

namespace ImageInterface;

/// <summary>
/// Shared part of the summary keys without a parameter: they are stateless, so all instances of
/// one key are equal.
/// </summary>
[DataContract(Name = "ImageSummaryKeyWithoutParameter", Namespace = "")]
public abstract class ImageSummaryKeyWithoutParameter
{
    public override bool Equals(object? obj) => obj is not null && obj.GetType() == GetType();

    public override int GetHashCode() => 0;
}

/// <summary>
/// Smallest value of the channel.
/// </summary>
[DataContract(Name = "ImageSummaryKeyMin", Namespace = "")]
public class ImageSummaryKeyMin : ImageSummaryKeyWithoutParameter, IImageSummaryKey
{
    public string Id => "Min";
    public string Name => Properties.Resources.Text_Min;
    public double GetValue(ImageSummarySource source, Mat oneChannel) => source.GetMinMax().Min;
    public IImageSummaryFactory CreateFactory() => new ImageSummaryMinMaxFactory();
}

/// <summary>
/// Largest value of the channel.
/// </summary>
[DataContract(Name = "ImageSummaryKeyMax", Namespace = "")]
public class ImageSummaryKeyMax : ImageSummaryKeyWithoutParameter, IImageSummaryKey
{
    public string Id => "Max";
    public string Name => Properties.Resources.Text_Max;
    public double GetValue(ImageSummarySource source, Mat oneChannel) => source.GetMinMax().Max;
    public IImageSummaryFactory CreateFactory() => new ImageSummaryMinMaxFactory();
}

/// <summary>
/// Mean value of the channel.
/// </summary>
[DataContract(Name = "ImageSummaryKeyMean", Namespace = "")]
public class ImageSummaryKeyMean : ImageSummaryKeyWithoutParameter, IImageSummaryKey
{
    public string Id => "Mean";
    public string Name => Properties.Resources.Text_Mean;
    public double GetValue(ImageSummarySource source, Mat oneChannel) => source.GetMeanStdDev().Mean;
    public IImageSummaryFactory CreateFactory() => new ImageSummaryMeanStdDevFactory();
}

/// <summary>
/// Population standard deviation of the channel.
/// </summary>
[DataContract(Name = "ImageSummaryKeyStdDev", Namespace = "")]
public class ImageSummaryKeyStdDev : ImageSummaryKeyWithoutParameter, IImageSummaryKey
{
    public string Id => "StdDev";
    public string Name => Properties.Resources.Text_StdDev;
    public double GetValue(ImageSummarySource source, Mat oneChannel) => source.GetMeanStdDev().StdDev;
    public IImageSummaryFactory CreateFactory() => new ImageSummaryMeanStdDevFactory();
}

/// <summary>
/// Median (named by Text_Median): the 50th percentile of the percentile histogram, so it shares
/// the percentile factory.
/// </summary>
[DataContract(Name = "ImageSummaryKeyMod", Namespace = "")]
public class ImageSummaryKeyMod : ImageSummaryKeyWithoutParameter, IImageSummaryKey
{
    public string Id => "Mod";
    public string Name => Properties.Resources.Text_Median;
    public double GetValue(ImageSummarySource source, Mat oneChannel) => source.GetPercentileValues().GetPercentileValue(50);
    public IImageSummaryFactory CreateFactory() => new ImageSummaryPercentileFactory();
}

/// <summary>
/// Number of pixels whose value is not zero; counted directly, so it needs no factory data.
/// </summary>
[DataContract(Name = "ImageSummaryKeyNonZeroPixel", Namespace = "")]
public class ImageSummaryKeyNonZeroPixel : ImageSummaryKeyWithoutParameter, IImageSummaryKey
{
    public string Id => "NonZeroPixel";
    public string Name => Properties.Resources.Text_NonZeroPixelCount;
    public double GetValue(ImageSummarySource source, Mat oneChannel) => Cv2.CountNonZero(oneChannel);
    public IImageSummaryFactory CreateFactory() => new ImageSummaryFactoryNull();
}
