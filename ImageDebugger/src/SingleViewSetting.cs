/*
 * Serializable single-view state: the selected cell path, which may be null, and the split ratio;
 * Default has no selection and a 0.2 ratio.
 */
using System.Runtime.Serialization;
using ControlExtensions;
using FolderTree;

namespace ImageDebugger;

[DataContract(Name = "SingleViewSetting", Namespace = "")]
public class SingleViewSetting
{
    /// <summary>
    /// With IsRequired the element must be present even when the path is null.
    /// </summary>
    [DataMember(Name = "SingleSelectedPath", IsRequired = true)]
    readonly CellPath? _singleSelectedPath;
    [DataMember(Name = "SingleSplitRatio", IsRequired = true)]
    readonly GridSplitRatio _singleSplitRatio;

    public SingleViewSetting(CellPath? singleSelectedPath, GridSplitRatio singleSplitRatio)
    {
        _singleSelectedPath = singleSelectedPath;
        _singleSplitRatio = singleSplitRatio;
    }

    public CellPath? SingleSelectedPath => _singleSelectedPath;
    public GridSplitRatio SingleSplitRatio => _singleSplitRatio;

    public static SingleViewSetting Default => new(null, new GridSplitRatio(0.2));
}
