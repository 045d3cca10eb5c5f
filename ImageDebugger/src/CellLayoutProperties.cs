/*
 * Read-only bundle of the cell-layout settings a view needs: the grid layout, header visibility,
 * the chosen allocator and the single-view split ratio as reactive properties, plus a fixed flag
 * for a border around file content. Every value is set once in the constructor. The split ratio is
 * the only one exposed as writable.
 */
using ControlExtensions;
using ReactiveUtility;

namespace ImageDebugger
{
    public class CellLayoutProperties
    {
        public CellLayoutProperties(GridLayoutProperty layoutProperty,
            IReadonlyReactiveProperty<bool> headerVisible,
            IReadonlyReactiveProperty<ICellControlAllocator> allocatorProperty,
            IReactiveProperty<GridSplitRatio> singleSplitRatio,
            bool showFileContentBorder)
        {
            LayoutProperty = layoutProperty;
            HeaderVisible = headerVisible;
            ShowFileContentBorder = showFileContentBorder;
            AllocatorProperty = allocatorProperty;
            SingleSplitRatio = singleSplitRatio;
        }

        public GridLayoutProperty LayoutProperty { get; }

        public IReadonlyReactiveProperty<bool> HeaderVisible { get; }
        public bool ShowFileContentBorder { get; }
        public IReadonlyReactiveProperty<ICellControlAllocator> AllocatorProperty { get; }
        public IReactiveProperty<GridSplitRatio> SingleSplitRatio { get; }
    }
}
