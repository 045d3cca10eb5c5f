/*
 * Live view options of the file list: synchronize, show difference, folder split ratio, image side
 * bar and display settings, and the cell control allocator. They are built from a FileViewSetting
 * and saved back by GetFileViewSetting. FileViewSetting is the DataContract form of the same
 * values. Its KnownType attributes name the two allocator classes, so the interface-typed
 * allocator field can be serialized and read back.
 */
using ControlExtensions;
using GridLayout;
using ReactiveUtility;
using System;
using FileInterface;
using DataGridReport;
using FolderTree;
using RenderImage;
using System.Windows;
using System.Runtime.Serialization;
using FileFolderFilter;
using System.Reactive.Disposables;

namespace ImageDebugger
{
    //ファイル一覧のプロパティ
    public class FileViewProperty : IDisposable
    {
        /// <summary>
        /// Passed in and only exposed here; Dispose leaves it alone, so its owner must dispose it.
        /// </summary>
        private readonly IFileFolderLayoutProperty _fileFolderLayoutProperty;
        //ファイル一覧プロパティ
        private readonly ReactiveProperty<bool> _synchronize;
        private readonly ReactiveProperty<bool> _showDifference;
        private readonly ReactiveProperty<GridSplitRatio> _folderRatio;
        private readonly ImageFileViewProperties _imageFileViewProperties;
        private readonly ReactiveProperty<ICellControlAllocator> _cellControlAllocator;
        public FileViewProperty(FileViewSetting setting, IFileFolderLayoutProperty fileFolderLayoutProperty, LicenseProperty licenseProperty)
        {
            _fileFolderLayoutProperty = fileFolderLayoutProperty;
            _synchronize = new(setting.Synchronize);
            _showDifference = new(setting.ShowDifference);
            _folderRatio = new(setting.FolderRatio);
            // The license status is handed to the image view properties along with the side bar
            // and display settings.
            _imageFileViewProperties = new(setting.ImageSideBarSetting, setting.ImageDisplaySetting, licenseProperty.StatusProperty);
            _cellControlAllocator = new(setting.CellControlAllocator);
        }
        public ReactiveProperty<bool> Synchronize => _synchronize;
        public ReactiveProperty<bool> ShowDifference => _showDifference;
        public ReactiveProperty<GridSplitRatio> FolderRatio => _folderRatio;
        public ImageFileViewProperties ImageFileViewProperties => _imageFileViewProperties;
        public ReactiveProperty<ICellControlAllocator> CellControlAllocator => _cellControlAllocator;
        public IFileFolderLayoutProperty FileFolderLayoutProperty => _fileFolderLayoutProperty;


        //表示モードの保存。
        public FileViewSetting GetFileViewSetting()
        {
            // Reads the current value of each option. The layout property is not part of this
            // setting.
            return new FileViewSetting(_synchronize.Value, _showDifference.Value, _folderRatio.Value, _cellControlAllocator.Value,
                _imageFileViewProperties.SideBarProperty.GetImageSideBarSetting(),
                _imageFileViewProperties.DisplaySettingProperty.GetImageDisplaySetting()
            );
        }
        /// <summary>
        /// Disposes only what the constructor created; the layout property is excluded.
        /// </summary>
        public void Dispose()
        {
            _synchronize.Dispose();
            _showDifference.Dispose();
            _folderRatio.Dispose();
            _imageFileViewProperties.Dispose();
            _cellControlAllocator.Dispose();
        }
    }

    //表示済のファイル一覧の状態
    [DataContract(Name = "FileViewSetting", Namespace = "")]
    [KnownType(typeof(CellControlGridAllocator))]
    [KnownType(typeof(CellControlSingleAllocator))]
    public class FileViewSetting
    {
        /// <summary>
        /// Required members: reading data that lacks any of them fails instead of falling back to a
        /// default.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Synchronize")]
        private readonly bool _synchronize;
        [DataMember(IsRequired = true, Name = "ShowDifference")]
        private readonly bool _showDifference;
        [DataMember(IsRequired = true, Name = "FolderRatio")]
        private readonly GridSplitRatio _folderRatio;
        /// <summary>
        /// Typed as an interface, so the serializer can restore it only as one of the known types
        /// declared on the class.
        /// </summary>
        [DataMember(IsRequired = true, Name = "CellControlAllocator")]
        private readonly ICellControlAllocator _cellControlAllocator;

        [DataMember(IsRequired = true, Name = "ImageSideBarSetting")]
        private readonly ImageSideBarSetting _imageSideBarSetting;
        /// <summary>
        /// Optional member: data without it leaves the field null, and ImageDisplaySetting then
        /// returns ImageDisplaySetting.Default.
        /// </summary>
        [DataMember(IsRequired = false, Name = "ImageDisplaySetting")]
        private readonly ImageDisplaySetting? _imageDisplaySetting;

        public FileViewSetting(bool synchronize, bool showDifference, GridSplitRatio folderRatio, ICellControlAllocator cellControlAllocator,
            ImageSideBarSetting imageSideBarSetting, ImageDisplaySetting imageDisplaySetting)
        {
            _synchronize = synchronize;
            _showDifference = showDifference;
            _folderRatio = folderRatio;
            _cellControlAllocator = cellControlAllocator;
            _imageSideBarSetting = imageSideBarSetting;
            _imageDisplaySetting = imageDisplaySetting;
        }
        public bool Synchronize => _synchronize;
        public bool ShowDifference => _showDifference;
        public GridSplitRatio FolderRatio => _folderRatio;
        public ICellControlAllocator CellControlAllocator => _cellControlAllocator;
        public ImageSideBarSetting ImageSideBarSetting => _imageSideBarSetting;
        public ImageDisplaySetting ImageDisplaySetting => _imageDisplaySetting ?? ImageDisplaySetting.Default;

        /// <summary>
        /// The default has synchronize on and show difference off, and uses the grid allocator.
        /// </summary>
        public static FileViewSetting Default => new(true, false, GridSplitRatio.Default, new CellControlGridAllocator(), ImageSideBarSetting.Default, ImageDisplaySetting.Default);
    }
}
