using OpenCvSharp;

namespace ImageInterface;

/// <summary>
/// Fills the min and max of a channel. Factories of one type are equal, so keys sharing one are
/// computed once per channel.
/// </summary>
public class ImageSummaryMinMaxFactory : IImageSummaryFactory
{
    public void SetSource(ImageSummarySource source, Mat oneChannel)
    {
        Cv2.MinMaxLoc(oneChannel, out double min, out double max);
        source.SetMinMax(new ImageMinMax(min, max));
    }

    public override bool Equals(object? obj) => obj is not null && obj.GetType() == GetType();

    public override int GetHashCode() => 0;
}

/// <summary>
/// Fills the mean and standard deviation of a channel.
/// </summary>
public class ImageSummaryMeanStdDevFactory : IImageSummaryFactory
{
    public void SetSource(ImageSummarySource source, Mat oneChannel)
    {
        Cv2.MeanStdDev(oneChannel, out var mean, out var stdDev);
        source.SetMeanStdDev(new ImageMeanAndStdDev(mean.Val0, stdDev.Val0));
    }

    public override bool Equals(object? obj) => obj is not null && obj.GetType() == GetType();

    public override int GetHashCode() => 0;
}

/// <summary>
/// Fills the histogram that percentiles are read from, using the finest histogram range of the
/// channel's type (one bin per value for 8-bit and 16-bit images).
/// </summary>
public class ImageSummaryPercentileFactory : IImageSummaryFactory
{
    public void SetSource(ImageSummarySource source, Mat oneChannel)
    {
        var range = ImageTypeConverters.GetConverter(oneChannel.Type(), oneChannel)
            .ImageBitsConverter.AvailableHistogramRanges.First();
        source.SetPercentileValues(new ImagePercentileValues(oneChannel.GetHistogramStepValues(range),
            oneChannel.Width * oneChannel.Height));
    }

    public override bool Equals(object? obj) => obj is not null && obj.GetType() == GetType();

    public override int GetHashCode() => 0;
}
