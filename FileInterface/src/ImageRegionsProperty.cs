using ControlExtensions;
using ImageInterface;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// The regions shared by all images (each image keeps its own rectangle per region key).
/// </summary>
public class ImageRegionsProperty : IDisposable
{
    private readonly CompositeReactiveProperty<RegionKey, RegionName> _regionDictionaryProperty;
    private readonly ReactiveProperty<bool> _synchronize;
    private readonly ReactiveProperty<bool> _showInImage;

    public ImageRegionsProperty(ImageRegionsSetting setting)
    {
        _regionDictionaryProperty = new(setting.Regions, name => new ReactiveProperty<RegionName>(name));
        _synchronize = new(setting.Synchronize);
        _showInImage = new(setting.ShowInImage);
    }

    public CompositeReactiveProperty<RegionKey, RegionName> RegionDictionaryProperty => _regionDictionaryProperty;

    /// <summary>
    /// While on, a region moved in one image is moved in the others.
    /// </summary>
    public ReactiveProperty<bool> Synchronize => _synchronize;

    public ReactiveProperty<bool> ShowInImage => _showInImage;

    public ImageRegionsSetting GetSetting() => new(_regionDictionaryProperty.GetSetting(), _synchronize.Value, _showInImage.Value);

    public void Dispose()
    {
        _regionDictionaryProperty.Dispose();
        _synchronize.Dispose();
        _showInImage.Dispose();
    }
}
