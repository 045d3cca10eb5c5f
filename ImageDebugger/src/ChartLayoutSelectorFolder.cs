/*
 * Offers folder-based chart line grouping. The divider is one fixed ChartLineDivideFolder, and the
 * layout control is a 30-pixel-high folder layout control bound to the injected folder layout
 * property.
 */
using FolderTree;
using ReactiveUtility;
using RenderImage;
using System.Windows;

namespace ImageDebugger;

public class ChartLayoutSelectorFolder : IChartLayoutSelector
{
    private readonly FolderLayoutProperty _folderLayoutProperty;

    public ChartLayoutSelectorFolder(FolderLayoutProperty folderLayoutProperty)
    {
        _folderLayoutProperty = folderLayoutProperty;
    }

    public IReadonlyReactiveProperty<IChartLineDivider> CreateChartLineDividerProperty()
    {
        // A new property holding a constant divider; nothing in this class updates it.
        return new ReactiveProperty<IChartLineDivider>(new ChartLineDivideFolder());
    }

    public ValueTuple<UIElement, IDisposable> CreateLayoutControlAndBind()
    {
        var folderLayoutControl = new ChartFolderLayoutControl() { Height = 30 };
        // The binding's disposable is returned with the control, so the caller can end the binding
        // when it removes the control.
        return (folderLayoutControl, folderLayoutControl.Bind(_folderLayoutProperty));
    }
}
