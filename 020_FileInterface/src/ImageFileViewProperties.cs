using License;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// What every image view of a comparison shares: the side bar and the display options, plus the
/// licence status that gates the side bar panels. The licence status is not owned here.
/// </summary>
public class ImageFileViewProperties : IDisposable
{
    private readonly ImageSideBarProperty _sideBarProperty;
    private readonly ImageDisplaySettingProperty _displaySettingProperty;
    private readonly IReadonlyReactiveProperty<LicenseStatus> _licenseStatusProperty;

    public ImageFileViewProperties(ImageSideBarSetting imageSideBarSetting, ImageDisplaySetting imageDisplaySetting,
        IReadonlyReactiveProperty<LicenseStatus> licenseStatusProperty)
    {
        _sideBarProperty = new(imageSideBarSetting);
        _displaySettingProperty = new(imageDisplaySetting);
        _licenseStatusProperty = licenseStatusProperty;
    }

    public ImageSideBarProperty SideBarProperty => _sideBarProperty;
    public ImageDisplaySettingProperty DisplaySettingProperty => _displaySettingProperty;
    public IReadonlyReactiveProperty<LicenseStatus> LicenseStatusProperty => _licenseStatusProperty;

    public void Dispose()
    {
        _sideBarProperty.Dispose();
        _displaySettingProperty.Dispose();
    }
}
