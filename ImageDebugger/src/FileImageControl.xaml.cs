/*
 * Shows the images of a single file. Bind writes the path text and creates its own grid layout,
 * header flag and split ratio. It passes them, with the file's bind holder, to
 * ListPropertyImageControlBinder.SetFilePropertyBind to fill GridImageList. It returns one
 * disposable that releases everything it created and the file bind.
 */
using ControlExtensions;
using FileInterface;
using GridLayout;
using ImageInterface;
using RenderImage;
using ReactiveUtility;
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace ImageDebugger
{
    /// <summary>
    /// FileImageControl.xaml の相互作用ロジック
    /// </summary>
    public partial class FileImageControl : UserControl
    {
        public FileImageControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Builds a private grid layout, header flag and split ratio for this one file, so its view
        /// does not follow the shared list settings.
        /// </summary>
        public IDisposable Bind(FileImageProperty property, FileLayoutProperty fileLayoutProperty)
        {
            //File
            TextBlockFilePath.Text = property.Path.GetDisplayString();

            // Starts from the default grid layout on every Bind, whatever the shared
            // FileLayoutProperty grid holds.
            var gridLayoutProperty = new GridLayoutProperty(GridLayoutSetting.Default, g => g.GetGridLayoutSelectorImage());
            // The cell header starts hidden and the split ratio starts at 0. The file-name row
            // above the grid is driven separately by the shared ImageHeaderVisible.
            var headerVisibleProperty = new ReactiveProperty<bool>(false);
            var gridSplitRatio = new ReactiveProperty<GridSplitRatio>(new GridSplitRatio(0d));
            // The allocator is a fixed grid allocator wrapped in a NullReadonlyReactiveProperty,
            // so this view does not follow FileViewProperty.CellControlAllocator.
            ListPropertyImageControlBinder.SetFilePropertyBind(
                    property.FileBind, property.CurrentSinglePath, property.FileProperty.Value,
                    GridImageList, new CellLayoutProperties(gridLayoutProperty, headerVisibleProperty, new NullReadonlyReactiveProperty<ICellControlAllocator>(new CellControlGridAllocator()), gridSplitRatio, false)
                    );
            return new CompositeDisposable(
                GridHeaderRowVisibleBinder.BindHeaderVisible(RowFileImageHeader, fileLayoutProperty.ImageHeaderVisible),
                gridLayoutProperty,
                headerVisibleProperty,
                gridSplitRatio,
                Disposable.Create(() =>
                {
                    // Disposes the current bind, then clears it. FileImageProperty.Dispose
                    // disposes FileBind.Value again and then finds null instead of an already
                    // disposed bind.
                    property.FileBind.Value?.Dispose();
                    property.FileBind.SetValue(null);
                })
                );
        }
    }
}
