/*
 * Binds a chart draw control to a key selector property. Each value the selector emits builds new
 * chart series sets from the given values, line divider, key set getter and line-key-name flag.
 * The draw control is then bound to those sets with the height, highlight and menu settings. The
 * series sets are disposed together with that draw binding, so each selector value's sets live
 * only as long as its binding.
 */
using Chart;
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ReactiveUtility;
using System;
using System.Linq;
using System.Reactive.Disposables;
using FolderTree;

namespace RenderImage
{
    public static class ChartDrawBinder
    {
        public static IDisposable BindChartDraw(this ChartDrawControl chartDrawControl,
                                                ChartKeySetGetter chartKeySetGetter,
                                                ChartValuesPropertyWithPath[] chartValuesPropertyWithCellPaths,
                                                IReadonlyReactiveProperty<IChartKeySelector> keySelectorProperty,
                                                IChartLineDivider lineDivider,
                                                IReadonlyReactiveProperty<IChartFile> highLightFile,
                                                bool showLineKeyName,
                                                double? minHeight,
                                                IMenuItemFactory[] menuFactoryProperties,
                                                IReadonlyReactiveProperty<IMenuItemFactory[]> lastMenuFactory)
        {
            return keySelectorProperty.ValueChangedAsObservable()
                                      .BindFromObservable(keySelector =>
                                      {
                                          var chartSeriesSets = ChartSeriesSetFactory.CreateChartSeriesSets(chartValuesPropertyWithCellPaths, keySelector, lineDivider, chartKeySetGetter, showLineKeyName);
                                          return new CompositeDisposable
                                          {
                                              chartDrawControl.Bind(chartSeriesSets, minHeight, highLightFile,
                                                                    menuFactoryProperties, lastMenuFactory),
                                              new CompositeDisposable(chartSeriesSets.Cast<IDisposable>())
                                          };
                                      });
        }
    }
}
