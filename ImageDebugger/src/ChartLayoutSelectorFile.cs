/*
 * Groups chart lines according to a file grid layout. The divider property is derived from the
 * layout selector inside the injected file layout property, so each new selector value produces a
 * new divider. Each divider splits chart values by the display string of their cell path. No
 * layout control is provided: an empty Grid and an empty disposable are returned.
 */
using ControlExtensions;
using GridLayout;
using ReactiveUtility;
using RenderImage;
using System.Windows;
using System.Windows.Controls;

namespace ImageDebugger;

public class ChartLayoutSelectorFile : IChartLayoutSelector
{
    private readonly FileLayoutProperty _fileLayoutProperty;

    public ChartLayoutSelectorFile(FileLayoutProperty fileLayoutProperty)
    {
        _fileLayoutProperty = fileLayoutProperty;
    }

    public IReadonlyReactiveProperty<IChartLineDivider> CreateChartLineDividerProperty()
    {
        // Wraps each selector value in a new ChartLineDividerFile, so the returned property
        // follows changes to the file grid layout.
        return _fileLayoutProperty.FileGridLayoutProperty.LayoutSelectorProperty.ToReadonlyReactiveProperty(l =>
            (IChartLineDivider)new ChartLineDividerFile(l));
    }

    public ValueTuple<UIElement, IDisposable> CreateLayoutControlAndBind()
    {
        return (new Grid(), System.Reactive.Disposables.Disposable.Empty);
    }

    private class ChartLineDividerFile : IChartLineDivider
    {
        private readonly IGridLayoutSelector _gridLayoutSelector;

        public ChartLineDividerFile(IGridLayoutSelector gridLayoutSelector)
        {
            _gridLayoutSelector = gridLayoutSelector;
        }

        public KeyValuePair<string, ChartValuesPropertyWithPath[]>[] DivideLines(ChartValuesPropertyWithPath[] properties)
        {
            // Grouping and ordering are left to the grid layout selector; each value is keyed by
            // its cell path display string.
            return _gridLayoutSelector.DivideControls(properties, (c) => c.CellPath.GetDisplayString());
        }
    }
}
