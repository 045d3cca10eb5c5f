/*
 * Keeps a range as two plain doubles for serialization and builds a new Range on each read.
 */
using System.Runtime.Serialization;
using ControlExtensions;

namespace ImageInterface;

[DataContract(Name = "ImageFileRangeSetting", Namespace = "")]
public class ImageFileRangeSetting
{
    [DataMember(Name = "Min", IsRequired = true)]
    private readonly double _min;

    [DataMember(Name = "Max", IsRequired = true)]
    private readonly double _max;

    public ImageFileRangeSetting(Range<double> range)
    {
        _min = range.Min;
        _max = range.Max;
    }

    public Range<double> Range => new(_min, _max);
}
