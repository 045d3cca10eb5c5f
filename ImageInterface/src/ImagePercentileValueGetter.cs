using System.Linq;

namespace ImageInterface;

public static class ImagePercentileValueGetter
{
    /// <summary>
    /// Walks the histogram steps in order and returns the start of the first step whose running
    /// pixel count reaches the target share and holds a pixel.
    /// </summary>
    public static double GetPercentileValue(this ImagePercentileValues percentileValues, double percent)
    {
        var stepValues = percentileValues.HistogramStepValues;
        var totalPixels = percentileValues.TotalPixels;
        // No steps or no pixels gives 0 instead of a division-free but meaningless lookup.
        if (!stepValues.Any() || totalPixels == 0)
            return 0;

        // Example: 1000 pixels at 50 percent gives a target of 500 pixels.
        var targetPixelCount = (double)totalPixels * percent / 100;
        var currentPixelCount = 0;

        foreach (var stepValue in stepValues)
        {
            currentPixelCount += stepValue.PixelCount;
            if (currentPixelCount >= targetPixelCount && currentPixelCount > 0)
                return stepValue.StepStart;
        }

        // Reached only when the counts sum to less than the target, such as above 100 percent or
        // step counts short of TotalPixels.
        return stepValues.Last().StepStart;
    }
}
