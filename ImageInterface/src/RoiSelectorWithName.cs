/*
 * Pairs an ROI selector with a reactive display name and exposes the selector both through the
 * interface and as its concrete type.
 */
namespace ImageInterface;

using System;
using ReactiveUtility;

public class RoiSelectorWithName<TRoiSelector> : IRoiSelectorWithName, IDisposable where TRoiSelector : IImageRoiSelector
{
    private readonly TRoiSelector _roiSelector;
    private readonly IReadonlyReactiveProperty<string> _nameProperty;

    public RoiSelectorWithName(TRoiSelector roiSelector, IReadonlyReactiveProperty<string> nameProperty)
    {
        _roiSelector = roiSelector;
        _nameProperty = nameProperty;
    }

    public IImageRoiSelector RoiSelector => _roiSelector;
    public TRoiSelector SpecifiedRoiSelector => _roiSelector;
    public IReadonlyReactiveProperty<string> NameProperty => _nameProperty;
    /// <summary>
    /// Only the name property is disposed; the selector itself is not released here.
    /// </summary>
    public void Dispose()
    {
        _nameProperty.Dispose();
    }
}
