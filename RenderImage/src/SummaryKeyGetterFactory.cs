/*
 * Picks the key mapping for a summary list: a single gray key when it is not multi-channel,
 * otherwise R, G, B, A cut to its count.
 */
using System.Linq;
using ImageInterface;

namespace RenderImage;

public static class SummaryKeyGetterFactory
{
    public static ISummaryKeyGetter CreateSummaryKeyGetter(ImageSummaryList summaryList)
    {
        if (!summaryList.IsMultiChannel)
        {
            return new SummaryKeyGetterMonochrome();
        }

        return new SummaryKeyGetterColor(summaryList.Count);
    }

    private class SummaryKeyGetterMonochrome : ISummaryKeyGetter
    {
        public DataKey[] GetSummaryKeys(DataKeyColorValueSet v) => [v.Gray];
    }

    private class SummaryKeyGetterColor(int count) : ISummaryKeyGetter
    {
        /// <summary>
        /// Example: count 3 gives R, G, B; any count above 4 still yields only four keys.
        /// </summary>
        public DataKey[] GetSummaryKeys(DataKeyColorValueSet v) => new[] {v.R, v.G, v.B, v.A}.Take(count).ToArray();
    }
}
