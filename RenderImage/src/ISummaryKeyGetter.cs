/*
 * Contract mapping a color value set to the data keys to summarize.
 */
using ImageInterface;

namespace RenderImage;

public interface ISummaryKeyGetter
{
    DataKey[] GetSummaryKeys(DataKeyColorValueSet v);
}
