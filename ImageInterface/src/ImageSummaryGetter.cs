/*
 * Computes one ImageSummary per channel of the ROI sub-image for the selected keys.
 */
using System.Linq;
using OpenCvSharp;

namespace ImageInterface;

public static class ImageSummaryGetter
{
    public static ImageSummaryList GetImageSummaryList(this MatWrapper source, RegionDecider roi,
        ImageSummaryKeysProperty imageSummaryKeysProperty, IImageSummaryKey[] selectedKeys)
    {
        // The sub-mat is disposed on return, after every channel summary is built.
        using var matWrapper = roi.GetSubMat(source);
        // An empty sub-image still yields one summary per channel of the full source, each 0x0
        // with NaN for every selected key.
        if (matWrapper.Empty())
        {
            return new ImageSummaryList(source.Mat.GetChannelsValue(channel => new ImageSummary(new Size(0,0),
                selectedKeys.ToDictionary(k => k, _ => double.NaN))));
        }
        return new ImageSummaryList(matWrapper.Mat.GetChannelsValue((oneChannel) =>
        {
            return imageSummaryKeysProperty.GetImageSummary(oneChannel, selectedKeys);
        }));
    }
}
