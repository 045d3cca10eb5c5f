/*
 * Holds a cell's visibility and split ratio as reactive properties seeded from a
 * GridCellVisibleSetting, and GetSetting copies their current values into a new setting for
 * saving.
 */
using System;
using System.Runtime.Serialization;
using ReactiveUtility;
using ControlExtensions;

namespace ImageDebugger;

public class GridCellVisibleProperty : IDisposable
{
    private readonly ReactiveProperty<bool> _visible;
    private readonly ReactiveProperty<GridSplitRatio> _splitRatio;
    public GridCellVisibleProperty(GridCellVisibleSetting setting)
    {
        _visible = new ReactiveProperty<bool>(setting.Visible);
        _splitRatio = new ReactiveProperty<GridSplitRatio>(setting.SplitRatio);
    }

    public ReactiveProperty<bool> Visible => _visible;
    public ReactiveProperty<GridSplitRatio> SplitRatio => _splitRatio;

    public GridCellVisibleSetting GetSetting()
    {
        return new GridCellVisibleSetting(_visible.Value, _splitRatio.Value);
    }

    public void Dispose()
    {
        _visible.Dispose();
        _splitRatio.Dispose();
    }
}

/// <summary>
/// Both members are required, so deserialization fails if either one is missing.
/// DataContractSerializer writes the readonly fields directly and does not call this constructor.
/// </summary>
[DataContract(Name = "GridCellVisibleSetting", Namespace = "")]
public class GridCellVisibleSetting
{
    [DataMember(Name = "Visible", IsRequired = true)]
    private readonly bool _visible;

    [DataMember(Name = "SplitRatio", IsRequired = true)]
    private readonly GridSplitRatio _splitRatio;

    public GridCellVisibleSetting(bool visible, GridSplitRatio splitRatio)
    {
        _visible = visible;
        _splitRatio = splitRatio;
    }

    public bool Visible => _visible;
    public GridSplitRatio SplitRatio => _splitRatio;
}
