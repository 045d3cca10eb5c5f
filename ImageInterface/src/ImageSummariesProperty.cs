/*
 * Merges the ROI value with the currently selected summary keys. Whenever either changes, the
 * lambda recomputes the per-channel summary list from the source image through
 * GetImageSummaryList.
 */
using ControlExtensions;
using ReactiveUtility;

namespace ImageInterface;

public class ImageSummariesProperty: RoiValueSelectProperty<ImageSummaryList>
{
    public ImageSummariesProperty(MatWrapper source, 
        ImageRoiProperty roiProperty,
        CompositeReactiveProperty<RegionKey, RegionDecider> regionsProperty,
        IReadonlyReactiveProperty<SelectableRoiProperty> selectableRoiProperty, ImageSummaryKeysProperty imageSummaryKeysProperty) 
        : base(selectableRoiProperty, regionsProperty, roiProperty, source.Size(),
            r => r.MergeReadonlyReactiveProperty(imageSummaryKeysProperty.SelectedKeys, (roi, keys) =>
            {
                return source.GetImageSummaryList(roi, imageSummaryKeysProperty, keys);
            }
        ))
    {
    }
}
