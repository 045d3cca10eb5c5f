/*
 * Holds a serializable region display name and builds the default name from a resource text
 * combined with the region key's number, formatted with ToCulturedString.
 */
using ControlExtensions;

namespace ImageInterface;

using System.Runtime.Serialization;
using ImageDebuggerResource;

[DataContract(Name = "RegionName", Namespace = "")]
public class RegionName
{
    /// <summary>
    /// IsRequired makes deserialization fail when the Name element is absent.
    /// </summary>
    [DataMember(Name = "Name", IsRequired = true)]
    private readonly string _name;

    public RegionName(string name)
    {
        _name = name;
    }

    public string Name => _name;

    public static RegionName GetDefaultRegionKind(RegionKey key)
    {
        return new RegionName(TextSeparatorGetter.GetName(ImageDebuggerResource.Properties.Resources.Text_RegionType_Region, key.Number.ToCulturedString()));
    }
}
