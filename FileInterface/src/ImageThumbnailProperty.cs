/*
 * Turns a saved ImageThumbnailSetting into live values. The constructor seeds four reactive
 * properties from the setting. It wraps the three switches with fixed resource labels so each can
 * be shown with its text. GetSetting copies the current values back into a new setting. Dispose
 * releases the four backing properties.
 */
using ControlExtensions;
using ReactiveUtility;
using Properties = ImageDebuggerResource.Properties;

namespace FileInterface;

/// <summary>
/// Live thumbnail choice: the full image with the current view marked, the histogram and the
/// statistics of the current view.
/// </summary>
public class ImageThumbnailProperty : IDisposable
{
    /// <summary>
    /// The same instances are handed to the labelled wrappers and are also read by GetSetting.
    /// </summary>
    private readonly ReactiveProperty<bool> _showImageWithCurrentRoi;
    private readonly ReactiveProperty<bool> _showHistogram;
    private readonly ReactiveProperty<bool> _showStatusList;
    private readonly ReactiveProperty<GridSplitRatio> _thumbnailRatio;

    public ImageThumbnailProperty(ImageThumbnailSetting setting)
    {
        _showImageWithCurrentRoi = new(setting.ShowImageWithCurrentRoi);
        _showHistogram = new(setting.ShowHistogram);
        _showStatusList = new(setting.ShowStatusList);
        _thumbnailRatio = new(setting.ThumbnailRatio);
        // The labels are fixed resource texts, so a property that never changes is enough for
        // them.
        ShowImageWithCurrentRoiProperty = new(new NullReadonlyReactiveProperty<string>(Properties.Resources.Text_CurrentView_ImageWithRegion), _showImageWithCurrentRoi);
        ShowHistogramProperty = new(new NullReadonlyReactiveProperty<string>(Properties.Resources.Text_Histogram), _showHistogram);
        ShowStatusListProperty = new(new NullReadonlyReactiveProperty<string>(Properties.Resources.Text_ImageStatistics), _showStatusList);
    }

    public ImageShowTextProperty ShowImageWithCurrentRoiProperty { get; }
    public ImageShowTextProperty ShowHistogramProperty { get; }
    public ImageShowTextProperty ShowStatusListProperty { get; }
    public ReactiveProperty<GridSplitRatio> ThumbnailRatio => _thumbnailRatio;

    /// <summary>
    /// Captures the values at the moment of the call; later changes need another call to be saved.
    /// </summary>
    public ImageThumbnailSetting GetSetting() =>
        new(_showImageWithCurrentRoi.Value, _showHistogram.Value, _showStatusList.Value, _thumbnailRatio.Value);

    public void Dispose()
    {
        _showImageWithCurrentRoi.Dispose();
        _showHistogram.Dispose();
        _showStatusList.Dispose();
        _thumbnailRatio.Dispose();
    }
}
