/*
 * Holds one image process as a variable list, an ordered array of line settings and the id of the
 * variable chosen as the result. Each is a required data contract member set only by the
 * constructor.
 */
using System.Runtime.Serialization;

namespace ImageProcess
{
    [DataContract(Namespace = "", Name = nameof(ImageProcessSetting))]
    public class ImageProcessSetting
    {
        [DataMember(Name = nameof(VariableListSetting), IsRequired = true)] private readonly ImageProcessVariableListSetting _variableListSetting;
        [DataMember(Name = nameof(LineSettings), IsRequired = true)] private readonly ImageProcessLineSetting[] _lineSettings;
        [DataMember(Name = nameof(ReturnVariableId), IsRequired = true)] private readonly ImageProcessVariableId _returnVariableId;

        public ImageProcessSetting(ImageProcessVariableListSetting variableListSetting, ImageProcessLineSetting[] lineSettings, ImageProcessVariableId returnVariableId)
        {
            _variableListSetting = variableListSetting;
            _lineSettings = lineSettings;
            _returnVariableId = returnVariableId;
        }

        public ImageProcessVariableListSetting VariableListSetting => _variableListSetting;
        public ImageProcessLineSetting[] LineSettings => _lineSettings;
        public ImageProcessVariableId ReturnVariableId => _returnVariableId;

        /// <summary>
        /// The default has no variables and no lines, and names the original-image id as its
        /// result. A new instance is built on each access.
        /// </summary>
        public static ImageProcessSetting Default => new ImageProcessSetting(ImageProcessVariableListSetting.Empty, new ImageProcessLineSetting[] { }, ImageProcessVariableId.OriginalImage);
    }
}
