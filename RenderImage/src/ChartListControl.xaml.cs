/*
 * Wires the chart list editor view. It builds a chart-files property from the images, the layout
 * selector and the regions. It derives a highlighted chart file from the selected image, but only
 * while the highlight check box is on. It then swaps a fresh layout control into the grid and
 * binds a list of chart editors to the chart key-value holders. Every subscription and property it
 * creates goes into one returned disposable, so the caller disposes them together.
 */
using System.Windows;
using System.Windows.Controls;
using ControlExtensions;
using Chart;
using DataKeyValue;
using FileInterface;
using ImageInterface;
using ReactiveUtility;
using ThreadExtensions;

namespace RenderImage;

/// <summary>
/// Interaction logic for ChartListControl.xaml
/// </summary>
public partial class ChartListControl
{
    public ChartListControl()
    {
        InitializeComponent();
    }
    
    public IDisposable Bind(
        ImageCoreProperties[] imageBinds,
        IReadonlyReactiveProperty<ImageCoreProperties> selectedImage,
        IChartLayoutSelector chartLayoutSelector,
        ImageChartProperty chartProperty,
        DataKeys dataKeys,
        ImageRegionsProperty imageRegionsProperty)
    {
        var chartFilesProperty = new ChartFilesProperty(imageBinds, chartLayoutSelector, imageRegionsProperty);
        
        // ハイライトするチャートファイルのプロパティ
        var showHighLight = new ReactiveProperty<bool>(false);
        // Recomputed whenever the selection or the check box changes; it is null while
        // highlighting is off, otherwise a display file for the selected image's path.
        var highLightChartFile = selectedImage.MergeReadonlyReactiveProperty(
            showHighLight,
            (selected, show) => show ? (IChartFile)new ChartDisplayFile(selected.DisplayFilePath) : null);
        
        // Clearing first means repeated Bind calls leave only the newest layout control in the
        // grid.
        GridLayout.Children.Clear();
        var (layoutControl, layoutBind) = chartLayoutSelector.CreateLayoutControlAndBind();
        GridLayout.Children.Add(layoutControl);
        
        // CompositeDisposable disposes in the order listed, so the bindings are released before
        // the properties they observe.
        return new System.Reactive.Disposables.CompositeDisposable(
            CheckBoxHighLight
                .ToCheckable()
                .BindCheckable(showHighLight),
            ControlListControl
                .Bind(
                    chartProperty.KeyValueHolders,
                    new ChartControlFactory(dataKeys, chartProperty.ChartKeySetGetter),
                    c =>
                    {
                        var control = new ChartEditControl();
                        // Each editor's own bind disposable is paired with the control, while all
                        // editors share the same chart-files and highlight properties.
                        return (control, control.Bind(c, chartProperty.ChartKeySetGetter, chartFilesProperty, highLightChartFile));
                    },
                    new Range<int>(1, 10),
                    l => l.Values,
                    l => l.Values.Length,
                    l => new DisposableList<ChartKeyValueHolder>(l)),
            layoutBind,
            chartFilesProperty,
            highLightChartFile,
            showHighLight);
    }

    /// <summary>
    /// Supplies list elements: a new element clones the current last one, a copy clones its source,
    /// and a default element is built from the default key selector over the data keys. Every
    /// method ignores the index.
    /// </summary>
    private class ChartControlFactory(DataKeys dataKeys, ChartKeySetGetter chartKeySetGetter)
        : IControlListElementFactory<ChartKeyValueHolder>
    {
        public ChartKeyValueHolder CreateNew(int index, ChartKeyValueHolder currentLast)
        {
            return currentLast.Clone();
        }

        public ChartKeyValueHolder CreateDefault(int index)
        {
            return new ChartKeyValueHolder(ChartKeySelectorFactory.CreateDefaultKeySelector(dataKeys),
                chartKeySetGetter);
        }

        public ChartKeyValueHolder CreateCopy(int index, ChartKeyValueHolder source)
        {
            return source.Clone();
        }
    }
}
