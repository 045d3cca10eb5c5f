/*
 * Live layout state of the file view: the file-name header flag and the grid layout. It is built
 * from a FileLayoutSetting and turned back into one by GetFileLayoutSetting for saving.
 */
using ControlExtensions;
using DataGridReport;
using FileInterface;
using GridLayout;
using ReactiveUtility;
using System;

namespace ImageDebugger
{
    //ファイルレイアウトのプロパティ
    public class FileLayoutProperty : IFileFolderLayoutProperty, IDisposable
    {
        private readonly ReactiveProperty<bool> _imageHeaderVisible;
        private readonly GridLayoutProperty _fileGridLayoutProperty;
        public FileLayoutProperty(FileLayoutSetting setting)
        {
            _imageHeaderVisible = new(setting.ImageHeaderVisible);
            // The lambda gives the grid layout its selector image from each setting.
            _fileGridLayoutProperty = new(setting.FileGridLayoutSetting, s => s.GetGridLayoutSelectorImage());
        }
        public GridLayoutProperty FileGridLayoutProperty => _fileGridLayoutProperty;
        public ReactiveProperty<bool> ImageHeaderVisible => _imageHeaderVisible;

        public FileLayoutSetting GetFileLayoutSetting()
        {
            return new FileLayoutSetting(_fileGridLayoutProperty.LayoutSettingProperty.Value, _imageHeaderVisible.Value);
        }

        public DataHeaderDefaultValues GetDataHeaderDefaultValues()
        {
            // The first default is fixed at false; only the second follows the header flag.
            return new DataHeaderDefaultValues(false, _imageHeaderVisible.Value);
        }

        public void Dispose()
        {
            // Both properties are created by the constructor, so this object owns and disposes
            // them.
            _imageHeaderVisible.Dispose();
            _fileGridLayoutProperty.Dispose();
        }

    }
}
