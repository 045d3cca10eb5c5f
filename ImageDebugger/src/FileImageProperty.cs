/*
 * Holds the state of one compared file. The constructor turns a FileCompareSetting into a CellPath
 * and a FileContentPropertySet with exactly one content entry, linked to the reference file
 * through reference properties. FileBind starts empty; the control that shows the file fills and
 * clears it. CreateFileCompareSetting reads the current bind values and file settings back into a
 * setting for saving.
 */
using ControlExtensions;
using FileInterface;
using FolderTree;
using GridLayout;
using ImageInterface;
using ReactiveUtility;
using RenderImage;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ImageDebugger
{
    public class FileImageProperty : IDisposable, IFileComparableProperty
    {
        private readonly IReadonlyReactiveProperty<FileContentPropertySet> _referenceFileProperty;
        private readonly CellPath _filePath;
        private readonly CurrentPathProperty<DisplayFilePath> _currentPath = new(default);
        private readonly ReactiveProperty<CompositeFileListPropertyBind?> _fileBind;
        private readonly FileContentPropertySet _fileProperty;
        public FileImageProperty(FileCompareSetting setting, FileViewProperty fileViewProperty, IReadonlyReactiveProperty<FileContentPropertySet> referenceFileProperty)
        {
            //ファイル・ディレクトリのプロパティ作成
            _filePath = new(setting.FilePath, false);
            // The identity projection gives this object its own read-only property, which Dispose
            // releases; the caller's property is not disposed here.
            _referenceFileProperty = referenceFileProperty.ToReadonlyReactiveProperty(r => r);
            // One reference property set is created, and its entry 0 feeds the single content
            // property below.
            var referenceFileProperties = FileReferenceProperty.CreateReferenceProperties(_referenceFileProperty, 1);
            var compositeBindValues = setting.CompositeBindValues;
            // The display path's folder is the parent directory, or "" when there is none, as for
            // a drive root. The bind value selector always takes index 0 of the composite bind
            // values, matching the single content entry.
            _fileProperty = new FileContentPropertySet(_filePath, new[]
            {FileContentPropertyFactory.CreateFileContentProperty(_filePath,
            new DisplayFilePath(setting.FilePath, System.IO.Directory.GetParent(setting.FilePath)?.FullName ?? "", false), new FolderOrFileNodeKey(setting.FilePath, false,
            System.IO.Path.GetFileName(setting.FilePath)) ,setting.FileAndSettings, fileViewProperty, referenceFileProperties.Values[0].ContentProperty, s => compositeBindValues.GetSingleBindValue(s, 0))
            }, referenceFileProperties, compositeBindValues);
            // Null until a FileImageControl binds this file.
            _fileBind = new(null);
        }
        public void Dispose()
        {
            // The control bind is disposed first, while the file properties it is bound to still
            // exist.
            _fileBind.Value?.Dispose();
            _fileBind.Dispose();
            _fileProperty.Dispose();
            _currentPath.Dispose();
            _referenceFileProperty.Dispose();
        }

        //インターフェイスによる公開
        public CellPath Path => _filePath;
        public CurrentPathProperty<DisplayFilePath> CurrentSinglePath => _currentPath;

        /// <summary>
        /// Each read returns a new wrapper around the same FileContentPropertySet.
        /// </summary>
        public IReadonlyReactiveProperty<FileContentPropertySet> FileProperty => new NullReadonlyReactiveProperty<FileContentPropertySet>(_fileProperty);

        public ReactiveProperty<CompositeFileListPropertyBind?> FileBind => _fileBind;

        public FileCompareSetting CreateFileCompareSetting()
        {
            return new FileCompareSetting(_filePath.Path, _fileProperty.GetCurrentCompositeBindValues(), _fileProperty.GetCurrentFileSettings());
        }
    }
}
