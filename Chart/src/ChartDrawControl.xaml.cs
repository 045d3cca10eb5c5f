/*
 * Code-behind for a WPF chart control that draws each ChartSeriesSet as an OxyPlot line, with the
 * point index as x and the reactive value as y. It marks the point of the highlighted file with a
 * scatter marker and adds context-menu items. Bind is the entry point: it builds the PlotModel,
 * then wires the series, the show-values menu item and the extra menus, and returns one
 * CompositeDisposable that undoes these bindings. BindSeries hands each series to BindPoints,
 * which binds every point through BindDataPoint and tracks the highlight; value changes redraw
 * through InvalidatePlot.
 */
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Reactive;
using System.Windows.Media;
using ControlExtensions;
using ImageDebuggerResource;
using ImageDebuggerResource.Properties;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using OxyPlot.Wpf;
using ReactiveUtility;
using Disposable = System.Reactive.Disposables.Disposable;

namespace Chart;

/// <summary>
/// ChartDrawControl.xaml の相互作用ロジック
/// </summary>
public partial class ChartDrawControl
{
    public ChartDrawControl()
    {
        InitializeComponent();
    }

    public IDisposable Bind(ChartSeriesSet[] values,
        double? minHeight,
        IReadonlyReactiveProperty<IChartFile?> highLightFile,
        IMenuItemFactory[] firstMenuFactory,
        IReadonlyReactiveProperty<IMenuItemFactory[]> lastMenuFactory)
    {
        var convert = new CultureToFontFamilyConverter();
        var currentUiCulture = CultureInfo.CurrentUICulture;
        // The font family comes from converting the current UI culture, so chart text follows the
        // display language.
        var uiFontFamily = (FontFamily)convert.Convert(currentUiCulture, typeof(FontFamily), new(), currentUiCulture);
        var model = new PlotModel { IsLegendVisible = true, DefaultFont = uiFontFamily.Source, DefaultFontSize = 13 };
        // The bottom axis counts point indexes 0, 1, 2 with a step of one and blank labels, since
        // x is only a position in the file list.
        model.Axes.Add(
            new LinearAxis { Position = AxisPosition.Bottom, Minimum = 0, MajorStep = 1, MinorStep = 1, LabelFormatter = _ => string.Empty });
        model.Axes.Add(new LinearAxis { Position = AxisPosition.Left });
        var legend = new Legend() { LegendPosition = LegendPosition.BottomCenter, LegendPlacement = LegendPlacement.Outside };
        model.Legends.Add(legend);
        PlotView.Model = model;

        var plotController = new PlotController();
        // Removing the right-button binding stops OxyPlot's default right-drag panning on this
        // plot.
        plotController.UnbindMouseDown(OxyMouseButton.Right);
        PlotView.Controller = plotController;
        if (minHeight != null)
        {
            // Height grows by 16 per series on top of minHeight, e.g. minHeight 200 with 3 series
            // gives 248; with no minHeight the height is left to the layout.
            PlotView.Height = minHeight.Value + (values.Length * 16);
        }

        var lineSeriesFactory = new LineSeriesFactory(values.Select(v => v.ChartSeriesKey).ToArray());

        // Disposing the result unsubscribes the bindings created here, but the series stay in the
        // model.
        return new System.Reactive.Disposables.CompositeDisposable(
            BindSeries(values, highLightFile, lineSeriesFactory, model),
            MenuItemShowValue.ClickAsObservable().SubscribeWithCatch(_ =>
            {
                // The table is built at click time, so it shows the current values rather than
                // those at bind time.
                var table = ChartValueDataTableFactory.CreateChartValueDataTable(values);
                var chartValuesWindow = new ChartValuesWindow { Owner = Window.GetWindow(this), WindowStartupLocation = WindowStartupLocation.CenterOwner };
                chartValuesWindow.SetTable(table);
                chartValuesWindow.ShowDialog();
            }),
            BindContextMenu(firstMenuFactory, lastMenuFactory));
    }

    private IDisposable BindContextMenu(IMenuItemFactory[] firstMenuFactory, IReadonlyReactiveProperty<IMenuItemFactory[]> lastMenuFactory)
    {
        return new System.Reactive.Disposables.CompositeDisposable(BindFirstMenu(firstMenuFactory),
            lastMenuFactory.ValueChangedAsObservable().BindFromObservable(lastMenus =>
            {
                // An empty menu set adds neither items nor a separator.
                if (lastMenus.Length == 0)
                {
                    return Disposable.Empty;
                }

                // The position is read when the value arrives, after the first menus were
                // inserted, so these items and their separator start at the current end of the
                // menu.
                var index = ContextMenuChart.Items.Count;
                return new System.Reactive.Disposables.CompositeDisposable(
                    ShowTextMenuFactory.CreateMenuAndBind(ContextMenuChart, lastMenus, index, _ => { }),
                    ShowTextMenuFactory.CreateSeparator(ContextMenuChart, index));
            }));
    }

    private IDisposable BindFirstMenu(IMenuItemFactory[] firstMenuFactory)
    {
        if (firstMenuFactory.Length == 0)
        {
            return Disposable.Empty;
        }

        // The separator and the first menus are both placed at position 0, and the separator call
        // comes first.
        return new System.Reactive.Disposables.CompositeDisposable(ShowTextMenuFactory.CreateSeparator(ContextMenuChart, 0),
            ShowTextMenuFactory.CreateMenuAndBind(ContextMenuChart, firstMenuFactory, 0, _ => { }));
    }

    private static IDisposable BindSeries(ChartSeriesSet[] values, IReadonlyReactiveProperty<IChartFile?> highLightFile,
        LineSeriesFactory lineSeriesFactory, PlotModel model)
    {
        return new System.Reactive.Disposables.CompositeDisposable(values.Select((chartSeriesSet, i) =>
        {
            // The series index i goes to the factory with the key, giving one data line and one
            // highlight series per set.
            var (dataLine, highLight, disposable) = lineSeriesFactory.CreateLineSeries(chartSeriesSet.ChartSeriesKey, model, i);
            // Both series go into the shared model, and the returned disposable covers the point
            // bindings and whatever the factory returned.
            model.Series.Add(dataLine);
            model.Series.Add(highLight);
            return new System.Reactive.Disposables.CompositeDisposable(BindPoints(chartSeriesSet.Properties, highLightFile, dataLine, highLight, model), disposable);
        }));

    }

    private static IDisposable BindPoints(ChartPointValueProperty[] values, IReadonlyReactiveProperty<IChartFile?> highLightFile, LineSeries dataLine,
        ScatterSeries highLight, PlotModel model)
    {
        // Points are bound in index order 0..n-1, which BindDataPoint relies on so that
        // Points[index] belongs to file index.
        return new System.Reactive.Disposables.CompositeDisposable(new System.Reactive.Disposables.CompositeDisposable(
                Enumerable.Range(0, values.Length).Select(index => BindDataPoint(values[index], index, dataLine, model))),
            highLightFile.ValueChangedAsObservable().BindFromObservable(file =>
            {
                // Each highlight change starts from an empty marker list, so at most one marker is
                // shown per series.
                highLight.Points.Clear();
                // Maps each ChartFile to its position. A file must appear at most once per series
                // because ToDictionary rejects duplicate keys. A file that is not in this series
                // leaves the series without a marker.
                if (file != null && values.Select((v, i) => new KeyValuePair<IChartFile, int>(v.ChartFile, i)).ToDictionary(p => p.Key, p => p.Value)
                    .TryGetValue(file, out var index))
                {
                    // A missing value puts the marker at NaN, leaving a gap as the line does.
                    highLight.Points.Add(new(index, values[index].ValueProperty.Value ?? double.NaN));
                    return values[index].ValueProperty.ValueChangedAsObservable().SubscribeWithCatch(v =>
                    {
                        // The marker is the only point, so index 0 is the one to replace when its
                        // value changes.
                        highLight.Points[0] = new(index, v ?? double.NaN);
                        model.InvalidatePlot(true);
                    });
                }

                // Reached for a null file or one not in this series, to redraw without the marker.
                model.InvalidatePlot(true);
                return Disposable.Empty;
            }));
    }

    /// <summary>
    /// データポイントを描画する
    /// </summary>
    private static IDisposable BindDataPoint(ChartPointValueProperty chartPointValueProperty, int index, LineSeries dataLine,
        PlotModel model)
    {
        // A null value becomes NaN, which leaves a gap in the line instead of a point.
        var valueProperty = chartPointValueProperty.ValueProperty;
        dataLine.Points.Add(new (index, valueProperty.Value ?? double.NaN));
        return new System.Reactive.Disposables.CompositeDisposable(valueProperty.ValueChangedAsObservable().Subscribe(v =>
        {
            var point = new DataPoint(index, v ?? double.NaN);
            // An existing point is replaced in place and a missing one is appended, e.g. value 3.5
            // at index 2 on a line of 5 points overwrites Points[2].
            if (index < dataLine.Points.Count)
            {
                dataLine.Points[index] = point;
            }
            else
            {
                dataLine.Points.Add(point);
            }

            model.InvalidatePlot(true);
        }));
    }
}
