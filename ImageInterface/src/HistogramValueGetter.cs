/*
 * Computes histograms with OpenCV: one array of bin counts for each element produced by
 * GetChannelsValue, laid out by a HistogramRange.
 */
using System.Collections.Generic;
using System.Linq;
using ControlExtensions;
using OpenCvSharp;

namespace ImageInterface;

public static class HistogramValueGetter
{
    public static HistogramValues GetHistogramValues(MatWrapper source, HistogramRange histogramRange)
    {
        // An empty source gives an empty list and no histogram computation.
        var stepValues = source.Empty()
            ? new List<HistogramStepValue[]>()
            : source.Mat.GetChannelsValue(m => GetHistogramStepValues(m, histogramRange)).ToList();
        return new HistogramValues(histogramRange, stepValues);
    }

    public static HistogramStepValue[] GetHistogramStepValues(this Mat oneChannelImage, HistogramRange histogramRange)
    {
        var binStarts = histogramRange.GetBinStarts();
        int binCount = binStarts.Length;
        var range = histogramRange.GetRange();
        float min = (float)range.Min;
        float max = (float)range.Max;
        // A zero-width range (compared after the float cast) skips CalcHist and returns one bin
        // holding the total pixel count.
        if (min.Equals(max))
        {
            return [new HistogramStepValue(range.Min, oneChannelImage.Size().Width * oneChannelImage.Size().Height)];
        }

        using var histogramMat = new Mat();
        // A uniform histogram over [min, max) with one bin per bin start, not accumulated, so each
        // bin spans one step and values outside the range are not counted. E.g. range 0..20 with 4
        // bins puts the value 7 into the bin starting at 5.
        Cv2.CalcHist([oneChannelImage], [0], null, histogramMat, 1, [binCount], [new Rangef(min, max)], true, false);

        var values = new List<HistogramStepValue>();
        for (int i = 0; i < binCount; ++i)
        {
            // Counts come back as float and are truncated to int.
            values.Add(new HistogramStepValue(binStarts[i], (int)histogramMat.Get<float>(i)));
        }

        return values.ToArray();
    }
}
