/*
 * Summary key for a channel's value at a whole-number percentile, serialized by DataContract with
 * the percent as a required member. GetValue reads percentile data that must already be stored in
 * the ImageSummarySource. ImageSummaryKeysProperty.GetImageSummary ensures this by running every
 * factory on the source before asking any key for its value.
 */
using System.Globalization;
using System.Runtime.Serialization;
using ImageDebuggerResource;
using OpenCvSharp;

namespace ImageInterface;
[DataContract(Name = "ImageSummaryKeyPercentile", Namespace = "")]
public class ImageSummaryKeyPercentile : IImageSummaryKeyWithParameter
{
    [DataMember(Name = "Percent", IsRequired = true)]
    private readonly int _percent;

    public ImageSummaryKeyPercentile(int percent)
    {
        _percent = percent;
    }

    public int Percent
    {
        get { return _percent; }
    }

    public string Id
    {
        // Invariant culture keeps the Id the same in every locale, e.g. 5 gives "Percentile_5".
        get { return "Percentile_"+_percent.ToString(CultureInfo.InvariantCulture); }
    }

    public string Name
    {
        get
        {
            // Pads the displayed percent to two digits, e.g. 5 shows as 05.
            return TextSeparatorGetter.GetName(_percent.ToString("D2",CultureInfo.CurrentCulture),ImageDebuggerResource.Properties.Resources.Text_Percentile);
        }
    }

    public string NameWithoutParameter
    {
        get { return ImageDebuggerResource.Properties.Resources.Text_Percentile; }
    }

    public double GetValue(ImageSummarySource source, Mat oneChannel)
    {
        return source.GetPercentileValues().GetPercentileValue(_percent);
    }

    public IImageSummaryFactory CreateFactory()
    {
        return new ImageSummaryPercentileFactory();
    }

    protected bool Equals(ImageSummaryKeyPercentile other)
    {
        return _percent == other._percent;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((ImageSummaryKeyPercentile)obj);
    }

    public override int GetHashCode()
    {
        // The percent alone is the hash, matching Equals.
        return _percent;
    }
}
