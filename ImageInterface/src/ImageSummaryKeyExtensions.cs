/*
 * Lets any summary key build its color-and-value set through DataKeyColorValueSet.Create.
 */
namespace ImageInterface;

public static class ImageSummaryKeyExtensions
{
    public static DataKeyColorValueSet CreateColorValueSet(this IImageSummaryKey key)
        => DataKeyColorValueSet.Create(key);
}
