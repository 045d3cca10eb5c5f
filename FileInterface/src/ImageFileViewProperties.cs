using License;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// What every image view of a comparison shares: the side bar and the display options. The licence
/// status passed in is not kept: the side bar control is given it directly.
/// </summary>
public class ImageFileViewProperties : IDisposable
{
    private readonly ImageSideBarProperty _sideBarProperty;
    private readonly ImageDisplaySettingProperty _displaySettingProperty;

    public ImageFileViewProperties(ImageSideBarSetting imageSideBarSetting, ImageDisplaySetting imageDisplaySetting,
        IReadonlyReactiveProperty<LicenseStatus> licenseStatusProperty)
    {
        _sideBarProperty = new(imageSideBarSetting);
        _displaySettingProperty = new(imageDisplaySetting);
    }

    public ImageSideBarProperty SideBarProperty => _sideBarProperty;
    public ImageDisplaySettingProperty DisplaySettingProperty => _displaySettingProperty;

    public void Dispose()
    {
        _sideBarProperty.Dispose();
        _displaySettingProperty.Dispose();
    }
}
