/*
 * Holds the live, bindable form of a folder layout. The constructor seeds one reactive property or
 * sub-property object per part of a FolderLayoutSetting snapshot, and GetFolderLayoutSetting reads
 * their current values back into a new snapshot. IsAllSelected is not stored in the setting; it is
 * derived from FileSelectMode. The object owns every property it creates, and Dispose releases
 * them.
 */
using DataGridReport;
using ControlExtensions;
using GridLayout;
using FolderTree;
using ReactiveUtility;
using System;
using FileInterface;

namespace ImageDebugger
{
    public class FolderLayoutProperty : IFileFolderLayoutProperty, IDisposable
    {
        private readonly GridLayoutProperty _cellLayoutProperty;
        private readonly FolderImageLayoutProperty _folderImageLayoutProperty;
        private readonly ReactiveProperty<bool> _folderHeaderVisible;
        private readonly ReactiveProperty<bool> _fileListVisible;
        private readonly ReactiveProperty<bool> _imageHeaderVisible;
        private readonly GridCellVisibleProperty _graphVisibleProperty;
        private readonly ReactiveProperty<IFileSelectMode> _fileSelectMode;
        /// <summary>
        /// Derived in the constructor from _fileSelectMode by reading the mode's IsAllSelected
        /// flag; it has no setting of its own.
        /// </summary>
        private readonly IReadonlyReactiveProperty<bool> _isAllSelected;
        private readonly ReactiveProperty<string> _filterTextProperty;
        /// <summary>
        /// Each field starts from the matching member of the setting. The image header flag is
        /// seeded from the setting's FileHeaderVisible.
        /// </summary>
        public FolderLayoutProperty(FolderLayoutSetting setting)
        {
            _cellLayoutProperty = new GridLayoutProperty(
                setting.CellLayoutSetting,
                s => s.GetGridLayoutSelectorFolder());
            _folderImageLayoutProperty = new FolderImageLayoutProperty(setting.ImageLayoutSetting);
            _imageHeaderVisible = new ReactiveProperty<bool>(setting.FileHeaderVisible);
            _fileListVisible = new ReactiveProperty<bool>(setting.FileListVisible);
            _folderHeaderVisible = new ReactiveProperty<bool>(setting.FolderHeaderVisible);
            _graphVisibleProperty = new GridCellVisibleProperty(setting.FolderGraphVisibleSetting);
            _fileSelectMode = new ReactiveProperty<IFileSelectMode>(setting.FileSelectMode);
            // This has to run after _fileSelectMode is assigned, because it is built from that
            // property.
            _isAllSelected = _fileSelectMode.ToReadonlyReactiveProperty(mode => mode.IsAllSelected);
            _filterTextProperty=new ReactiveProperty<string>(setting.FolderCompareFilterSetting.FilterText);
        }

        public ReactiveProperty<bool> FolderHeaderVisible=>_folderHeaderVisible;
        public ReactiveProperty<bool> FileListVisible=>_fileListVisible;
        public ReactiveProperty<bool> ImageHeaderVisible=>_imageHeaderVisible;

        public GridCellVisibleProperty FolderGraphVisible=>_graphVisibleProperty;
        public ReactiveProperty<IFileSelectMode> FileSelectMode=>_fileSelectMode;
        public IReadonlyReactiveProperty<bool> IsAllSelected=>_isAllSelected;
        public ReactiveProperty<string> FilterTextProperty => _filterTextProperty;
        public GridLayoutProperty CellLayoutProperty=>_cellLayoutProperty;
        public FolderImageLayoutProperty FolderImageLayoutProperty => _folderImageLayoutProperty;
        /// <summary>
        /// This is the reverse of the constructor. _imageHeaderVisible goes back into the
        /// fileHeaderVisible slot. Only the filter text is kept, wrapped in a fresh
        /// FolderCompareFilterSetting. Restoring a setting and then calling this gives an equal set
        /// of values.
        /// </summary>
        public FolderLayoutSetting GetFolderLayoutSetting() => new FolderLayoutSetting(_cellLayoutProperty.LayoutSettingProperty.Value, _folderImageLayoutProperty.GetFolderImageLayoutSetting(), _folderHeaderVisible.Value, _fileListVisible.Value, _imageHeaderVisible.Value, _graphVisibleProperty.GetSetting(), _fileSelectMode.Value,new FolderCompareFilterSetting(_filterTextProperty.Value));

        /// <summary>
        /// Only the folder header and image header flags are passed on; the file-list flag plays no
        /// part.
        /// </summary>
        public DataHeaderDefaultValues GetDataHeaderDefaultValues() => new DataHeaderDefaultValues(_folderHeaderVisible.Value, _imageHeaderVisible.Value);
        public void Dispose()
        {
            _cellLayoutProperty.Dispose();
            _folderImageLayoutProperty.Dispose();
            _folderHeaderVisible.Dispose();
            _fileListVisible.Dispose();
            _imageHeaderVisible.Dispose();
            _graphVisibleProperty.Dispose();
            // The derived IsAllSelected property is disposed before the FileSelectMode property it
            // was built from.
            _isAllSelected.Dispose();
            _fileSelectMode.Dispose();
            _filterTextProperty.Dispose();
        }
    }
}
