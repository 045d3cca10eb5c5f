/*
 * Collects a chart values property and a cell path for each image, plus a chart line divider
 * property, and offers an observable of snapshots pairing each image's current chart values with
 * its path. A snapshot is emitted once on subscription, on later value changes of any image while
 * the region dictionary is not changing, and once when a region dictionary change ends. Dispose
 * releases the divider and every values property.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Chart;
using ControlExtensions;
using FileInterface;
using FolderTree;
using ImageInterface;
using ReactiveUtility;

namespace RenderImage
{
    public class ChartFilesProperty : IDisposable
    {
        private readonly ChartValuesFileProperty[] _chartValuesList;
        private readonly IReadonlyReactiveProperty<IChartLineDivider> _chartLineDivideProperty;
        private readonly IObservable<ChartValuesPropertyWithPath[]> _chartValuePropertiesObservable;

        public ChartFilesProperty(
            ImageCoreProperties[] images ,
            IChartLayoutSelector chartLayoutSelector,
            ImageRegionsProperty imageRegionsProperty)
        {
            // One entry per image, in input order; each entry owns the values property created for
            // it and disposes it in Dispose.
            _chartValuesList = images.Select(i => new ChartValuesFileProperty(i.CreateChartValuesFileProperty(), i.CellPath))
                                  .ToArray();
            _chartLineDivideProperty = chartLayoutSelector.CreateChartLineDividerProperty();

            // Skip(1) drops the first value each property's stream yields. Changes made while the
            // region dictionary is Changing are dropped and replaced by the single
            // ChangeEndAsObservable emission, so a bulk region edit yields one snapshot.
            _chartValuePropertiesObservable = _chartValuesList.Select(c => c.ValuesProperty.ValueChangedAsObservable().ToUnit().Skip(1))
                                                              .Merge()
                                                              .Where(_ => !imageRegionsProperty.RegionDictionaryProperty.Changing)
                                                              .Merge(imageRegionsProperty.RegionDictionaryProperty.ChangeEndAsObservable())
                                                              .Merge(Observable.Return(Unit.Default))
                                                              .Select(_ => GetChartValuesAndKeyCandidates());
        }

        private ChartValuesPropertyWithPath[] GetChartValuesAndKeyCandidates()
        {
            // Reads each property's Value at emission time, so a snapshot holds current values in
            // the order of the images passed to the constructor.
            return _chartValuesList.Select(c => new ChartValuesPropertyWithPath(c.ValuesProperty.Value, c.CellPath)).ToArray();
        }

        public IReadonlyReactiveProperty<IChartLineDivider> ChartLineDivideProperty
        {
            get { return _chartLineDivideProperty; }
        }

        public IObservable<ChartValuesPropertyWithPath[]> ChartValuePropertiesObservable
        {
            get { return _chartValuePropertiesObservable; }
        }

        private class ChartValuesFileProperty : IDisposable
        {
            private readonly IReadonlyReactiveProperty<ChartValuesProperty> _valuesProperty;
            private readonly CellPath _cellPath;

            public ChartValuesFileProperty(IReadonlyReactiveProperty<ChartValuesProperty> valuesProperty, CellPath cellPath)
            {
                _valuesProperty = valuesProperty;
                _cellPath = cellPath;
            }

            public IReadonlyReactiveProperty<ChartValuesProperty> ValuesProperty
            {
                get { return _valuesProperty; }
            }

            public CellPath CellPath
            {
                get { return _cellPath; }
            }

            public void Dispose()
            {
                _valuesProperty.Dispose();
            }
        }

        public void Dispose()
        {
            _chartLineDivideProperty.Dispose();
            foreach (var chartValuesFileProperty in _chartValuesList)
            {
                chartValuesFileProperty.Dispose();
            }
        }
    }
}
