/*
 * Stores a region's type and rectangle as a data contract and converts them into a RegionDecider
 * for runtime use.
 */
namespace ImageInterface;

using System.Runtime.Serialization;

[DataContract(Name = "RegionSetting", Namespace = "")]
[KnownType(typeof(RegionTypeRoi))]
[KnownType(typeof(RegionTypePoint))]
public class RegionSetting
{
    [DataMember(Name = "RegionType", IsRequired = true)]
    private readonly IRegionType _regionType;
    [DataMember(Name = "Rectangle", IsRequired = true)]
    private readonly RectangleSetting _rectangle;

    public RegionSetting(IRegionType regionType, RectangleSetting rectangle)
    {
        _regionType = regionType;
        _rectangle = rectangle;
    }

    public RectangleSetting Rectangle => _rectangle;
    public IRegionType RegionType => _regionType;

    public RegionDecider ToRegionDecider()
    {
        return new RegionDecider(_regionType, _rectangle.GetRect());
    }
}
