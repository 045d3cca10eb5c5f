/*
 * Immutable, serializable snapshot of a folder layout, written as a data contract with an empty
 * namespace. The three header and list flags are required members. Every other member is optional
 * and may be missing from stored data, so its getter substitutes a default when the field is null.
 * The KnownType attributes name the two select-mode classes the serializer may meet in the
 * interface-typed field. WithFileSelectMode and Default build new instances through the
 * constructor.
 */
using System.Runtime.Serialization;
using DataGridReport;
using GridLayout;
using Serializer;
using FolderTree;
using ControlExtensions;

namespace ImageDebugger
{
    [DataContract(Name = "FolderLayoutSetting",Namespace = "")]
    [KnownType(typeof(AllSelectMode))]
    [KnownType(typeof(ManualSelectMode))]
    public class FolderLayoutSetting
    {
        /// <summary>
        /// Optional, so data without this member deserializes with the field null;
        /// CellLayoutSetting then returns GridLayoutSetting.Default.
        /// </summary>
        [DataMember(Name = "CellLayoutSetting", IsRequired = false)]
        private readonly GridLayoutSetting? _cellLayoutSetting;
        [DataMember(Name = "FolderImageLayoutSetting", IsRequired = false)]
        private readonly FolderImageLayoutSetting? _folderImageLayoutSetting;

        /// <summary>
        /// Required: the data contract serializer rejects stored data that lacks this member,
        /// instead of defaulting it to false.
        /// </summary>
        [DataMember(Name = "FolderHeaderVisible", IsRequired = true)]
        private readonly bool _folderHeaderVisible;
        [DataMember(Name = "FileListVisible", IsRequired = true)]
        private readonly bool _fileListVisible;
        [DataMember(Name = "FileHeaderVisible", IsRequired = true)]
        private readonly bool _fileHeaderVisible;
        [DataMember(Name = "FolderGraphVisibleSetting", IsRequired = false)]
        private readonly GridCellVisibleSetting? _folderGraphVisibleSetting;
        /// <summary>
        /// Declared as an interface, so deserializing a concrete mode relies on the KnownType list
        /// above.
        /// </summary>
        [DataMember(Name = "FileSelectMode", IsRequired = false)]
        private readonly IFileSelectMode? _fileSelectMode;
        [DataMember(Name = "FolderCompareFilterSetting", IsRequired = false)]
        private readonly FolderCompareFilterSetting? _folderCompareFilterSetting;

        /// <summary>
        /// The data contract serializer fills the fields directly without calling this constructor,
        /// which is why the getters below must cope with null fields.
        /// </summary>
        public FolderLayoutSetting(GridLayoutSetting cellLayoutSetting,
            FolderImageLayoutSetting imageLayoutSetting, bool folderHeaderVisible, bool fileListVisible, bool fileHeaderVisible, GridCellVisibleSetting folderGraphVisibleSetting,IFileSelectMode fileSelectMode,FolderCompareFilterSetting folderCompareFilterSetting)
        {
            _cellLayoutSetting = cellLayoutSetting;
            _folderImageLayoutSetting = imageLayoutSetting;
            _folderHeaderVisible = folderHeaderVisible;
            _fileListVisible = fileListVisible;
            _fileHeaderVisible = fileHeaderVisible;
            _folderGraphVisibleSetting = folderGraphVisibleSetting;
            _fileSelectMode = fileSelectMode;
            _folderCompareFilterSetting = folderCompareFilterSetting;
        }
        public GridLayoutSetting CellLayoutSetting => _cellLayoutSetting ?? GridLayoutSetting.Default;
        public FolderImageLayoutSetting ImageLayoutSetting => _folderImageLayoutSetting ?? FolderImageLayoutSetting.Default;

        public bool FolderHeaderVisible=>_folderHeaderVisible;
        public bool FileListVisible=>_fileListVisible;
        public bool FileHeaderVisible => _fileHeaderVisible;

        /// <summary>
        /// Falls back to the graph part of Default, which is hidden with a 0.75 split ratio. Each
        /// call builds a whole Default instance to get it.
        /// </summary>
        public GridCellVisibleSetting FolderGraphVisibleSetting => _folderGraphVisibleSetting ?? Default.FolderGraphVisibleSetting;

        /// <summary>
        /// A missing mode yields a new ManualSelectMode on every read rather than a shared
        /// instance.
        /// </summary>
        public IFileSelectMode FileSelectMode => _fileSelectMode ?? new ManualSelectMode();
        public FolderCompareFilterSetting FolderCompareFilterSetting => _folderCompareFilterSetting ?? FolderCompareFilterSetting.Empty;
        /// <summary>
        /// Copies through the getters, so any null optional field becomes its default in the copy.
        /// </summary>
        public FolderLayoutSetting WithFileSelectMode(IFileSelectMode fileSelectMode) =>
            new FolderLayoutSetting(CellLayoutSetting, ImageLayoutSetting, FolderHeaderVisible, FileListVisible, FileHeaderVisible, FolderGraphVisibleSetting, fileSelectMode, FolderCompareFilterSetting);
        /// <summary>
        /// Both headers and the file list are shown, the graph is hidden at a 0.75 split, selection
        /// is manual and the filter is empty. A new object is returned on each access.
        /// </summary>
        public static FolderLayoutSetting Default =>new FolderLayoutSetting(GridLayoutSetting.Default,FolderImageLayoutSetting.Default, true, true, true, new GridCellVisibleSetting(false, new GridSplitRatio(0.75)), new ManualSelectMode(), FolderCompareFilterSetting.Empty);
    }
}
