using System.Runtime.Serialization;
using ImageInterface;

namespace FileInterface;

/// <summary>
/// Saved region list (names by key) and whether regions are synchronized and drawn on the images.
/// </summary>
[DataContract(Name = "ImageRegionsSetting", Namespace = "")]
public class ImageRegionsSetting
{
    [DataMember(Name = "Regions", IsRequired = true)]
    private readonly Dictionary<RegionKey, RegionName> _regions;

    [DataMember(Name = "Synchronize", IsRequired = true)]
    private readonly bool _synchronize;

    [DataMember(Name = "ShowInImage", IsRequired = true)]
    private readonly bool _showInImage;

    public ImageRegionsSetting(Dictionary<RegionKey, RegionName> regions, bool synchronize, bool showInImage)
    {
        _regions = regions;
        _synchronize = synchronize;
        _showInImage = showInImage;
    }

    public Dictionary<RegionKey, RegionName> Regions => _regions;
    public bool Synchronize => _synchronize;
    public bool ShowInImage => _showInImage;

    /// <summary>
    /// No regions; once added they are synchronized and drawn.
    /// </summary>
    public static ImageRegionsSetting Default => new([], true, true);
}
