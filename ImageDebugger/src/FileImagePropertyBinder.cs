/*
 * Supplies what a file list needs to show FileImageProperty items: a control per file, a cell
 * layout binder, a sidebar selector and the filter button name. All of them read one shared
 * FileLayoutProperty. A change to header visibility or grid layout made through one of them is
 * seen by the others. Synchronizing and the compare header menu do nothing for files.
 */
using ControlExtensions;
using FileFolderFilter;
using FileInterface;
using GridLayout;
using ReactiveUtility;
using RenderImage;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;

namespace ImageDebugger
{
    using ImageDebuggerResource.Properties;
    //選択画像の詳細情報を表示するコントロールを作成するファクトリ
    public class FileImagePropertyBinder : IFileComparablePropertyBinder<FileImageProperty, IDisposable>
    {
        private readonly FileLayoutProperty _fileLayoutProperty;
        public FileImagePropertyBinder(FileLayoutProperty fileLayoutProperty)
        {
            _fileLayoutProperty = fileLayoutProperty;
        }

        public BindableControl<UIElement, IDisposable> GetBindableControl(FileImageProperty property, FileViewProperty fileViewProperty)
        {
            var control = new FileImageControl();
            // The control is created here, but Bind runs only when the BindableControl invokes the
            // delegate. The disposable it returns must be released by whoever invokes it.
            return new BindableControl<UIElement, IDisposable>(control, () => control.Bind(property, _fileLayoutProperty));
        }
        public string FileFolderFilterButtonName => Resources.ToggleButton_FileListHeader;


        /// <summary>
        /// A new binder is returned on each read, but every one holds the same FileLayoutProperty,
        /// so they share state.
        /// </summary>
        public ICellLayoutBinder<FileImageProperty, IDisposable> CellLayoutBinder => new FileCellLayoutBinder(_fileLayoutProperty);

        /// <summary>
        /// Files have nothing to synchronize, so the empty disposable is returned and disposing it
        /// has no effect.
        /// </summary>
        public IDisposable BindSynchronize(FileImageProperty[] properties, FileViewProperty fileViewProperty)
        {
            return Disposable.Empty;
        }


        public SideBarLayoutSelector SideBarLayoutSelector => new(new ChartLayoutSelectorFile(_fileLayoutProperty));

        public ControlAndBind<UIElement, IDisposable>? CreateCompareHeaderMenu(FileImageProperty[] properties)
        {
            //何もしない。
            return null;
        }

        private class FileCellLayoutBinder : ICellLayoutBinder<FileImageProperty, IDisposable>
        {
            private readonly FileLayoutProperty _fileLayoutProperty;
            public FileCellLayoutBinder(FileLayoutProperty fileLayoutProperty)
            {
                _fileLayoutProperty = fileLayoutProperty;
            }
            public GridLayoutProperty GridLayoutProperty => _fileLayoutProperty.FileGridLayoutProperty;

            public IReactiveProperty<GridLayoutSetting> LayoutSettingProperty => _fileLayoutProperty.FileGridLayoutProperty.LayoutSettingProperty;

            public string[] CreateDisplayNameCandidates(PropertyAndBind<FileImageProperty, IDisposable>[] displayItems)
            {
                // Candidate names are file names without extension, in item order. For example, a
                // displayed path ending in "img/cat.png" gives "cat".
                return displayItems.Select(p => p.Property).Select(p => System.IO.Path.GetFileNameWithoutExtension(p.Path.GetDisplayString())).ToArray();
            }

            /// <summary>
            /// This is the same property FileImageControl binds its file-name row to. Toggling it
            /// here shows or hides that row in every file control.
            /// </summary>
            public IReactiveProperty<bool> HeaderVisible => _fileLayoutProperty.ImageHeaderVisible;

            public string HeaderVisibleText => Resources.Text_Show_ShowFileName;
        }
    }
}
