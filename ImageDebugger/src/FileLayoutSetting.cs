/*
 * Saved form of the file layout, written and read by a DataContract serializer. The properties
 * replace missing data with defaults.
 */
using GridLayout;
using System.Runtime.Serialization;

namespace ImageDebugger
{
    //ファイルレイアウトの保存データ
    [DataContract(Name = "FileLayoutSetting", Namespace = "")]
    public class FileLayoutSetting
    {
        /// <summary>
        /// Optional member: data without it leaves the field null, and FileGridLayoutSetting then
        /// returns GridLayoutSetting.Default.
        /// </summary>
        [DataMember(IsRequired = false, Name = "FileLayoutSetting")]
        private readonly GridLayoutSetting? _fileGridLayoutSetting;
        [DataMember(IsRequired = true, Name = "ImageHeaderVisible")]
        private readonly bool _imageHeaderVisible;
        public FileLayoutSetting(GridLayoutSetting? fileGridLayoutSetting, bool imageHeaderVisible)
        {
            _fileGridLayoutSetting = fileGridLayoutSetting;
            _imageHeaderVisible = imageHeaderVisible;
        }
        public GridLayoutSetting FileGridLayoutSetting => _fileGridLayoutSetting ?? GridLayoutSetting.Default;
        public bool ImageHeaderVisible => _imageHeaderVisible;
        /// <summary>
        /// The default layout shows the file-name header.
        /// </summary>
        public static FileLayoutSetting Default => new(GridLayoutSetting.Default, true);
    }
}
