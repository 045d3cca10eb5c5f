/*
 * Tracks the current ROI selector. Whenever the set of selectable ROIs changes, it falls back to
 * the first available selector if the current one is no longer offered. The selector property is
 * owned and disposed here, while the selectable-ROI source is only observed.
 */
namespace ImageInterface;

using System;
using System.Linq;
using ControlExtensions;
using ReactiveUtility;

public class RoiSelectProperty : IDisposable
{
    private readonly IReadonlyReactiveProperty<SelectableRoiProperty> _selectableRoiProperty;
    private readonly IReactiveProperty<IImageRoiSelector> _roiSelectorProperty;
    private readonly IDisposable _bind;

    public RoiSelectProperty(IImageRoiSelector roiSelector, IReadonlyReactiveProperty<SelectableRoiProperty> selectableRoiProperty)
    {
        _selectableRoiProperty = selectableRoiProperty;
        _roiSelectorProperty = new ReactiveProperty<IImageRoiSelector>(roiSelector);
        _bind = selectableRoiProperty.ValueChangedAsObservable().SubscribeWithCatch(selectable =>
        {
            var selectables = selectable.AllRoiSelectorWithNames.Select(r => r.RoiSelector).ToArray();
            // Contains uses the selectors' equality, so a selector that is still offered stays
            // selected. First yields the full-image selector, because AllRoiSelectorWithNames
            // always lists that entry first.
            if (!selectables.Contains(_roiSelectorProperty.Value))
            {
                _roiSelectorProperty.SetValue(selectables.First());
            }
        });
    }

    public IReactiveProperty<IImageRoiSelector> RoiSelectorProperty => _roiSelectorProperty;
    public IReadonlyReactiveProperty<SelectableRoiProperty> SelectableRoiProperty => _selectableRoiProperty;
    public void Dispose()
    {
        _bind.Dispose();
        _roiSelectorProperty.Dispose();
    }
}
