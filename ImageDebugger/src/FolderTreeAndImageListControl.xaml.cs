/*
 * WPF control that shows a folder tree above or beside a grid of images, with optional charts.
 * Bind wires the folder, view and layout properties together. When the tree selection changes, a
 * new FileContentPropertySet is built that carries over the previous per-file settings. Each new
 * set rebinds the image grid. The layout flags drive header visibility, the row and column splits,
 * the context-menu checks and, while the graph is visible, a chart grid. Every subscription is
 * gathered into the returned FolderAndImageListBind, so disposing it tears all of them down and
 * also disposes and clears the current file bind.
 */
using Chart;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ControlExtensions;
using System.Windows;
using RenderImage;
using FileInterface;
using ImageInterface;
using ReactiveUtility;
using FolderTree;
using Resources;
using GridLayout;
namespace ImageDebugger
{
    /// <summary>
    /// FolderTreeAndImageListControl.xaml の相互作用ロジック
    /// </summary>
    public partial class FolderTreeAndImageListControl : UserControl
    {
        public FolderTreeAndImageListControl()
        {
            InitializeComponent();
            this.SetAutomationId();
        }
        /// <summary>
        /// Call once per content. The caller owns the returned bind and must dispose it to release
        /// every subscription made here.
        /// </summary>
        public FolderAndImageListBind Bind(FolderTreeAndImageListProperty contentProperty,FileViewProperty fileViewProperty, FolderLayoutProperty folderLayoutProperty)
        {
            var folderTreeProperty = contentProperty.FolderTreeProperty;
            this.TextBlockFolderPath.Text = folderTreeProperty.FolderCellPath.GetDisplayString();
            // The file list shows only when its flag is on and the mode is not all-selected. For
            // example, visible=true with an all-selected mode gives false.
            var fileVisibleProperty=folderLayoutProperty.FileListVisible.
                MergeReadonlyReactiveProperty(
                    folderLayoutProperty.FileSelectMode,
                    (visible, mode) => visible && !mode.IsAllSelected);
            // The upper row stays visible if either part needs it. For example, a hidden file list
            // with a visible graph gives true.
            var upperRowVisibleProperty = fileVisibleProperty.MergeReadonlyReactiveProperty(folderLayoutProperty.FolderGraphVisible.Visible, (f1, f2) => f1 || f2);

            // Nothing is highlighted in grid layout or when no current path exists. Otherwise the
            // current path is wrapped as a chart file.
            var highLightChartFile = contentProperty.CurrentSinglePath.CurrentPath
                .MergeReadonlyReactiveProperty(folderLayoutProperty.FolderImageLayoutProperty.CellAllocatorProperty,
                    (p, allocator) => (allocator is CellControlGridAllocator) ? null : ((p == null) ? null : (IChartFile)new ChartDisplayFile(p)));

            return new FolderAndImageListBind(contentProperty,
                () => GridImageList.Children.OfType<Grid>().FirstOrDefault(),
                new CompositeDisposable(
                    FolderTreeControl.Bind(folderTreeProperty),
                    folderTreeProperty.EffectiveSelectedItems.ValueChangedAsObservable().DistinctUntilChanged(new FolderNodeEqualityComparer()).SubscribeWithCatch(selectedItems =>
                    {
                        // Snapshot the current set before it is replaced, so its composite bind
                        // values and file settings can seed the new one.
                        var currentValues = contentProperty.FileContentSetProperty.Value;
                        var previousCompositeValue = currentValues.GetCurrentCompositeBindValues();
                        var previousFileSettings = currentValues.GetCurrentFileSettings();
                        // Merging the outgoing per-file settings into the temporary settings keeps
                        // them for files that are selected again later.
                        contentProperty.TemporaryFileSettings.SetValue(contentProperty.TemporaryFileSettings.Value.Merge(previousFileSettings));
                        // One reference property is made per selected item; index i below picks
                        // the one that belongs to item i.
                        var referenceProperty = FileReferenceProperty.CreateReferenceProperties(contentProperty.ReferenceFileProperty, selectedItems.Length);
                        var imageFileContentProperties = selectedItems.Select((f,i)=>FileContentPropertyFactory.CreateFileContentProperty(
                            folderTreeProperty.FolderCellPath,
                            new DisplayFilePath(f.GetFolderOrFileNodeKey().Path,folderTreeProperty.FolderCellPath.Path,true),
                            f.GetFolderOrFileNodeKey(),
                            contentProperty.TemporaryFileSettings.Value,fileViewProperty,referenceProperty.Values[i].ContentProperty,
                            s=>previousCompositeValue.GetSingleBindValue(s,i))).ToArray();
                        var property = new FileContentPropertySet(folderTreeProperty.FolderCellPath, imageFileContentProperties, referenceProperty, previousCompositeValue);
                        // Setting the value triggers the FileContentSetProperty subscription
                        // below, which rebinds the image grid.
                        contentProperty.FileContentSetProperty.SetValue(property);
                    }),
                    contentProperty.FileContentSetProperty.ValueChangedAsObservable().SubscribeWithCatch(property =>
                    {
                        // The using block scopes a MouseCursorSetter to the whole rebind call.
                        using (new MouseCursorSetter()) ListPropertyImageControlBinder.SetFilePropertyBind(contentProperty.FileBind, contentProperty.CurrentSinglePath, property, GridImageList, new CellLayoutProperties(folderLayoutProperty.FolderImageLayoutProperty.GridLayoutProperty, folderLayoutProperty.ImageHeaderVisible,
                            folderLayoutProperty.FolderImageLayoutProperty.CellAllocatorProperty,
                            folderLayoutProperty.FolderImageLayoutProperty.SingleSplitRatio,true));
                    }),
                    this.RowFolderHeader.BindHeaderVisible(folderLayoutProperty.FolderHeaderVisible),
                    folderLayoutProperty.FolderGraphVisible.Visible.ValueChangedAsObservable().BindFromObservable(visible=>visible?BindFolderGraph(contentProperty, folderLayoutProperty,fileViewProperty.ImageFileViewProperties,highLightChartFile):Disposable.Empty),
                    BindContextMenus(folderLayoutProperty),
                    fileViewProperty.FolderRatio.BindGridRowSplit(upperRowVisibleProperty,new ReactiveUtility.NullReadonlyReactiveProperty<bool>(true), GridFolderAndImage, GridImageList),
                    folderLayoutProperty.FolderGraphVisible.SplitRatio.BindGridColumnSplit(fileVisibleProperty,folderLayoutProperty.FolderGraphVisible.Visible,GridFileListAndGraph,FolderTreeControl),
                    fileVisibleProperty,
                    upperRowVisibleProperty,
                    highLightChartFile,
                    Disposable.Create(()=> 
                    {
                        contentProperty.FileBind.Value?.Dispose();
                        contentProperty.FileBind.SetValue(null);
                    })
                    ));
        }

        /// <summary>
        /// The file-list item is forced unchecked while all files are selected. The two layout
        /// items map to the single and grid cell allocators.
        /// </summary>
        private IDisposable BindContextMenus(FolderLayoutProperty folderLayoutProperty)=>new CompositeDisposable(
                    this.ContextMenuShowFolderName.ToCheckable().BindCheckable(folderLayoutProperty.FolderHeaderVisible),
                    this.ContextMenuShowFileList.ToCheckable().BindCheckableForceUnChecked(folderLayoutProperty.FileListVisible,folderLayoutProperty.IsAllSelected),
                    this.ContextMenuShowGraph.ToCheckable().BindCheckable(folderLayoutProperty.FolderGraphVisible.Visible),
                    this.ContextMenuShowFileName.ToCheckable().BindCheckable(folderLayoutProperty.ImageHeaderVisible),
                    folderLayoutProperty.FolderImageLayoutProperty.CellAllocatorProperty.BindCheckableMenuItems([
                        (this.ContextMenuImageLayoutSingle,new CellControlSingleAllocator()),
                        (this.ContextMenuImageLayoutGrid,new CellControlGridAllocator())])
                    );
        
        private IDisposable BindFolderGraph(FolderTreeAndImageListProperty contentProperty,
            FolderLayoutProperty folderLayoutProperty,
            ImageFileViewProperties imageFileViewProperties,
            IReadonlyReactiveProperty<IChartFile?> highLightFile)
        {
          // Lists with no files are filtered out, so no chart is built for an empty folder.
          return contentProperty.FilePropertyList.ImageFileChangeAsObservable().Where(images=>images.FileProperties.Any()).BindFromObservable(images =>
            {
                return images.CorePropertiesChangedAsObservable().BindFromObservable(coreProperties =>
                {
                    // chartFilesProperty is added to the composite below, so it is disposed with
                    // the charts built from it.
                    var chartFilesProperty = new ChartFilesProperty(coreProperties, new ChartLayoutSelectorFolder(folderLayoutProperty), imageFileViewProperties.SideBarProperty.ImageRegionsProperty);
                    return new CompositeDisposable(
                    chartFilesProperty.ChartValuePropertiesObservable.BindFromObservable(chartFiles=>
                    {
                        return imageFileViewProperties.SideBarProperty.ImageChartProperty.KeyValueHolders.ValueChangedAsObservable().BindFromObservable(keyValueHolders =>
                        {
                            // The grid is rebuilt from scratch each time with one column per
                            // key-value holder. For example, three holders give three columns, and
                            // chart i goes into column i.
                            this.GridGraph.Children.Clear();
                            this.GridGraph.ColumnDefinitions.Clear();
                            for (int i = 0; i < keyValueHolders.Values.Length; i++)
                            {
                                this.GridGraph.ColumnDefinitions.Add(new ColumnDefinition());
                            }
                            return new CompositeDisposable(keyValueHolders.Values.Select((keyValueHolder, i) =>
                            {
                                var control = new ChartDrawControl();
                                Grid.SetColumn(control, i);
                                this.GridGraph.Children.Add(control);
                                // Each chart's bindings go into the composite, so replacing the
                                // holders disposes the old charts' subscriptions.
                                return BindChartDrawControl(folderLayoutProperty, imageFileViewProperties, highLightFile, control, chartFiles, keyValueHolder);
                            }));
                        });
                    }),
                    chartFilesProperty);
                });
            });
        }
        private static IDisposable BindChartDrawControl(FolderLayoutProperty folderLayoutProperty, ImageFileViewProperties imageFileViewProperties, IReadonlyReactiveProperty<IChartFile?> highLightFile, ChartDrawControl control, ChartValuesPropertyWithPath[] chartFiles, FileInterface.ChartKeyValueHolder keyValueHolder)
        {
            var getter = imageFileViewProperties.SideBarProperty.ImageChartProperty.ChartKeySetGetter;
            // Makes one selectable menu item per candidate chart key. An item reads as checked
            // when the selector contains its key. Checking it replaces the selector with a
            // single-key selector, and unchecking sets it to null.
            var menuItemFactoriesProperty = keyValueHolder.KeySelectorProperty.ToReadonlyReactiveProperty(keySelectorProperty =>
              keySelectorProperty.ItemFactory.GetAllCandidates().Select(chartKeyId =>
                (IMenuItemFactory)new SelectableMenuItemFactory(
                    ChartKeySelectorExtensions.GetChartKeyNameProperty(chartKeyId, getter),
                    new ReactivePropertyWrapper<IChartKeySelector, bool>(keySelectorProperty.Selector,
                        s => s.GetChartKeyIds().Contains(chartKeyId),
                        b => b ? new ChartKeySingle(chartKeyId) : null))).ToArray());


            // The Selector passed in comes from the KeySelectorProperty value at bind time.
            return new CompositeDisposable(control.BindChartDraw(
                 imageFileViewProperties.SideBarProperty.ImageChartProperty.ChartKeySetGetter,
                 chartFiles,
                 keyValueHolder.KeySelectorProperty.Value.Selector,
                 new ChartLineDivideFolder(),highLightFile,false,null,
                 [new CheckableMenuItemFactory(ImageDebuggerResource.Properties.Resources.Text_Show_ShowGraph,folderLayoutProperty.FolderGraphVisible.Visible)],
                 menuItemFactoriesProperty
                 ),
                 menuItemFactoriesProperty
                 );
        }

    }
}
