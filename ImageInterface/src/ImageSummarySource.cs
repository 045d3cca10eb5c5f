/*
 * A per-computation cache of intermediate results, keyed by ImageSummarySourceKey and stored as
 * object, lets summary factories share work such as min/max, mean/stddev and percentile data. The
 * extension class gives each kind of data a fixed key and a typed Set/Get pair. A value must be
 * set before its getter is called.
 */
using System;
using System.Collections.Generic;

namespace ImageInterface;

public class ImageSummarySource
{
    private readonly Dictionary<ImageSummarySourceKey, object> _dictionary = new Dictionary<ImageSummarySourceKey, object>();

    public T GetValue<T>(ImageSummarySourceKey key)
    {
        // Throws KeyNotFoundException when nothing was set for the key, and InvalidCastException
        // when T does not match the stored type.
        return (T)_dictionary[key];
    }

    public void SetValue<T>(ImageSummarySourceKey key, T value)
        where T : class
    {
        // Setting the same key again replaces the earlier value.
        _dictionary[key] = value;
    }
}

public static class ImageSummarySourceExtensions
{
    /// <summary>
    /// Fixed keys give each kind of data exactly one slot per source, shared by every factory and
    /// key that uses this class.
    /// </summary>
    private static readonly ImageSummarySourceKey MinMax = new ImageSummarySourceKey(new Guid("B06DBD29-952A-459B-87A9-F62807F19EB8"));
    private static readonly ImageSummarySourceKey MeanStdDev = new ImageSummarySourceKey(new Guid("F484EC22-AFD1-488D-8392-ACEE949F7611"));
    private static readonly ImageSummarySourceKey PercentileValues = new ImageSummarySourceKey(new Guid("5BDE8FCD-CC10-426D-81C8-04E8C9AEF870"));

    public static void SetMinMax(this ImageSummarySource source, ImageMinMax minMax)
    {
        source.SetValue(MinMax, minMax);
    }

    public static ImageMinMax GetMinMax(this ImageSummarySource source)
    {
        return source.GetValue<ImageMinMax>(MinMax);
    }

    public static void SetMeanStdDev(this ImageSummarySource source, ImageMeanAndStdDev meanAndStdDev)
    {
        source.SetValue(MeanStdDev, meanAndStdDev);
    }

    public static ImageMeanAndStdDev GetMeanStdDev(this ImageSummarySource source)
    {
        return source.GetValue<ImageMeanAndStdDev>(MeanStdDev);
    }

    public static void SetPercentileValues(this ImageSummarySource source, ImagePercentileValues histogramStepValues)
    {
        source.SetValue(PercentileValues, histogramStepValues);
    }

    public static ImagePercentileValues GetPercentileValues(this ImageSummarySource source)
    {
        return source.GetValue<ImagePercentileValues>(PercentileValues);
    }
}
