/*
 * Serializable single-view layout holding one grid split ratio; Default starts at 0.25.
 */
using System.Runtime.Serialization;
using ControlExtensions;

namespace ImageDebugger;

[DataContract(Name = "SingleLayoutSetting", Namespace = "")]
public class SingleLayoutSetting
{
    /// <summary>
    /// IsRequired makes deserialization fail when the ratio element is absent.
    /// </summary>
    [DataMember(Name = "GridSplitRatio", IsRequired = true)]
    readonly GridSplitRatio _gridSplitRatio;

    public SingleLayoutSetting(GridSplitRatio gridSplitRatio)
    {
        _gridSplitRatio = gridSplitRatio;
    }

    public GridSplitRatio GridSplitRatio => _gridSplitRatio;

    public static SingleLayoutSetting Default => new(new GridSplitRatio(0.25));
}
