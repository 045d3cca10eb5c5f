/*
 * Groups the ROI choices a user can pick from (the full image, the current view and the named
 * regions) together with the region keys. AllRoiSelectorWithNames builds a new array on each call,
 * always ordered full, then current, then regions. Dispose disposes every one of these entries,
 * which releases their name properties.
 */
namespace ImageInterface;

using System;
using System.Linq;

public class SelectableRoiProperty : IDisposable
{
    private readonly RegionKey[] _regionKeys;
    private readonly RoiSelectorWithName<ImageFullRoiSelector> _full;
    private readonly RoiSelectorWithName<ImageCurrentRoiSelector> _current;
    private readonly RoiSelectorWithName<ImageRegionRoiSelector>[] _regions;

    public SelectableRoiProperty(RoiSelectorWithName<ImageFullRoiSelector> full, RoiSelectorWithName<ImageCurrentRoiSelector> current, RoiSelectorWithName<ImageRegionRoiSelector>[] regions, RegionKey[] regionKeys)
    {
        _full = full;
        _current = current;
        _regions = regions;
        _regionKeys = regionKeys;
    }

    public IRoiSelectorWithName[] AllRoiSelectorWithNames => new IRoiSelectorWithName[] { _full, _current }.Concat(_regions).ToArray();

    public RoiSelectorWithName<ImageRegionRoiSelector>[] Regions => _regions;

    public RegionKey[] RegionKeys => _regionKeys;

    public void Dispose()
    {
        _full.Dispose();
        _current.Dispose();
        foreach (var roiSelector in _regions)
        {
            roiSelector.Dispose();
        }
    }
}
