/*
 * Computes a value of type T for every selectable ROI: the full image, the current view and each
 * named region. The caller's getProperty turns a reactive region decider into a reactive value,
 * and the full-image and current-view values are built once here and reused. Each time the
 * selectable set changes, a new dictionary keyed by selector is built, and each selector picks its
 * decider from a RoiValuesReactiveProperty snapshot of the regions.
 */
namespace ImageInterface;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using ControlExtensions;
using OpenCvSharp;
using ReactiveUtility;

public class RoiValueSelectProperty<T> : IRoiValueSelectProperty<T>, IDisposable
{
    private readonly IReadonlyReactiveProperty<RegionDecider> _fullImageRoi;
    private readonly IReadonlyReactiveProperty<RegionDecider> _currentViewRoi;
    private readonly IReadonlyReactiveProperty<DictionaryReadonlyProperty<IImageRoiSelector, T>> _roiValues;
    private readonly IReadonlyReactiveProperty<T> _fullImageProperty;
    private readonly IReadonlyReactiveProperty<T> _currentViewRoiProperty;

    public RoiValueSelectProperty(IReadonlyReactiveProperty<SelectableRoiProperty> selectableRoiProperty, CompositeReactiveProperty<RegionKey, RegionDecider> rectProperty, ImageRoiProperty imageRoiProperty, Size imageSize, Func<IReadonlyReactiveProperty<RegionDecider>, IReadonlyReactiveProperty<T>> getProperty)
    {
        // Fixed decider that covers the whole image, starting at the origin with the image size.
        _fullImageRoi = new ReactiveProperty<RegionDecider>(new RegionDecider(new RegionTypeRoi(), new Rect(new Point(0, 0), imageSize)));
        _fullImageProperty = getProperty(_fullImageRoi);
        // Follows the view ROI and wraps each rectangle as an ROI-type decider.
        _currentViewRoi = imageRoiProperty.RoiProperty.ToReadonlyReactiveProperty(r => new RegionDecider(new RegionTypeRoi(), r));
        _currentViewRoiProperty = getProperty(_currentViewRoi);
        _roiValues = selectableRoiProperty.ToReadonlyReactivePropertyForDisposable(selectableRoiNames =>
        {
            var roiSelectorWithNames = selectableRoiNames.AllRoiSelectorWithNames;
            var valuesEachRegions = roiSelectorWithNames.ToDictionary(r => r.RoiSelector, r =>
            {
                // Region properties are read from rectProperty when the selection changes, so the
                // snapshot lacks regions that are added to rectProperty later, until the next
                // selection change.
                var regionProperty = rectProperty.Value.ToDictionary(p => p.Key, p => (IReadonlyReactiveProperty<RegionDecider>)p.Value);
                var roiValuesProperty = new RoiValuesReactiveProperty(_fullImageRoi, _currentViewRoi, regionProperty);
                var roiProperty = r.RoiSelector.GetRoiValue(roiValuesProperty);
                // A selector that returns the shared full-image or current-view decider reuses the
                // value already built for it. It is wrapped with an empty disposable, so disposing
                // the entry leaves the shared property alive, and Dispose releases that property
                // directly.
                if (roiProperty.Equals(_fullImageRoi))
                {
                    return new ReadonlyReactivePropertyWithoutDisposable<T>(_fullImageProperty, Disposable.Empty);
                }

                if (roiProperty.Equals(_currentViewRoi))
                {
                    return new ReadonlyReactivePropertyWithoutDisposable<T>(_currentViewRoiProperty, Disposable.Empty);
                }

                // Any other decider gets a new value property from getProperty, owned by this
                // dictionary entry.
                return getProperty(roiProperty);
            });
            return new DictionaryReadonlyProperty<IImageRoiSelector, T>(valuesEachRegions);
        });
    }

    private class RoiValuesReactiveProperty : IRoiValuesProperty<IReadonlyReactiveProperty<RegionDecider>>
    {
        private readonly IReadonlyReactiveProperty<RegionDecider> _fullImage;
        private readonly IReadonlyReactiveProperty<RegionDecider> _currentView;
        private readonly Dictionary<RegionKey, IReadonlyReactiveProperty<RegionDecider>> _regions;

        public RoiValuesReactiveProperty(IReadonlyReactiveProperty<RegionDecider> fullImage, IReadonlyReactiveProperty<RegionDecider> currentView, Dictionary<RegionKey, IReadonlyReactiveProperty<RegionDecider>> regions)
        {
            _fullImage = fullImage;
            _currentView = currentView;
            _regions = regions;
        }

        public IReadonlyReactiveProperty<RegionDecider> FullImage => _fullImage;
        public IReadonlyReactiveProperty<RegionDecider> CurrentView => _currentView;
        /// <summary>
        /// Indexing throws KeyNotFoundException when a selector asks for a key that is absent from
        /// the snapshot.
        /// </summary>
        public IReadonlyReactiveProperty<RegionDecider> GetRegionValues(RegionKey key) => _regions[key];
    }

    public IReadonlyReactiveProperty<DictionaryReadonlyProperty<IImageRoiSelector, T>> RoiValues => _roiValues;

    public void Dispose()
    {
        _fullImageRoi.Dispose();
        _fullImageProperty.Dispose();
        _roiValues.Dispose();
        _currentViewRoi.Dispose();
        _currentViewRoiProperty.Dispose();
    }
}
