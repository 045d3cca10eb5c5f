/*
 * Holds the grid layout setting as a writable reactive property and derives from it a read-only
 * property with the layout selector built by the supplied factory, so every new setting value
 * yields a newly built selector.
 */
using System;
using GridLayout;
using ReactiveUtility;

namespace ImageDebugger;

public class GridLayoutProperty : IDisposable
{
    private readonly ReactiveProperty<GridLayoutSetting> _layoutSettingProperty;
    private readonly IReadonlyReactiveProperty<IGridLayoutSelector> _layoutSelectorProperty;
    public GridLayoutProperty(GridLayoutSetting gridLayoutSetting, Func<GridLayoutSetting, IGridLayoutSelector> getGridLayoutSelector)
    {
        _layoutSettingProperty = new ReactiveProperty<GridLayoutSetting>(gridLayoutSetting);
        _layoutSelectorProperty = _layoutSettingProperty.ToReadonlyReactiveProperty(l => getGridLayoutSelector(l));
    }

    public ReactiveProperty<GridLayoutSetting> LayoutSettingProperty => _layoutSettingProperty;
    public IReadonlyReactiveProperty<IGridLayoutSelector> LayoutSelectorProperty => _layoutSelectorProperty;

    public void Dispose()
    {
        // The derived selector property is disposed before the setting property it is built from.
        _layoutSelectorProperty.Dispose();
        _layoutSettingProperty.Dispose();
    }
}
