/*
 * Holds the variable list in two forms. The setting is a DataContract-serialized raw array. The
 * source indexes that array by id and lists the variables usable for processing.
 * GetAvailableVariables always puts the fixed OriginalImage entry of type "MatWrapper" in front of
 * the stored entries and builds a new dictionary on every call. ToSetting returns only the stored
 * entries, so the built-in entry never reaches the serialized form.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

namespace ImageProcess
{
    [DataContract(Name = "ImageProcessVariableListSetting", Namespace = "")]
    public class ImageProcessVariableListSetting
    {
        /// <summary>
        /// DataContractSerializer writes this private readonly field directly. IsRequired makes
        /// deserialization fail when the element is missing.
        /// </summary>
        [DataMember(Name = "VariableSettings", IsRequired = true)]
        private readonly ImageProcessVariableSetting[] _variableSettings;

        public ImageProcessVariableListSetting(
            ImageProcessVariableSetting[] variableSettings)
        {
            _variableSettings = variableSettings;
        }

        public ImageProcessVariableSetting[] VariableSettings => _variableSettings;

        /// <summary>
        /// A new instance is returned on each access, so callers never share or mutate a common
        /// empty list.
        /// </summary>
        public static ImageProcessVariableListSetting Empty => new ImageProcessVariableListSetting(
            new ImageProcessVariableSetting[0]);
    }

    public class ImageProcessVariableListSource
    {
        private readonly Dictionary<ImageProcessVariableId, ImageProcessVariableSetting> _variableSources;

        public ImageProcessVariableListSource(ImageProcessVariableListSetting variableSettings)
        {
            // ToDictionary throws ArgumentException if two stored settings share an Id.
            _variableSources = variableSettings.VariableSettings
                .ToDictionary(s => s.Id, s => s);
        }
        public Dictionary<ImageProcessVariableId, ImageProcessVariableSource> GetAvailableVariables()
        {
            // If a stored setting itself uses the OriginalImage id, the final ToDictionary throws
            // on the duplicate key.
            return new KeyValuePair<ImageProcessVariableId, ImageProcessVariableSource>[]
                {
                    new KeyValuePair<ImageProcessVariableId, ImageProcessVariableSource>(
                        ImageProcessVariableId.OriginalImage,
                        new ImageProcessVariableSource(ImageProcessVariableId.OriginalImage, 
                            "MatWrapper",new ImageProcessVariableNameOriginalImage()))
                }
                .Concat(_variableSources
                    .Select(p => 
                        new KeyValuePair<ImageProcessVariableId, ImageProcessVariableSource>(
                            p.Key,
                            new ImageProcessVariableSource(p.Value.Id,p.Value.TypeName,
                                new ImageProcessVariableName(p.Value.VariableName))))
            ).ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// Rebuilds the whole dictionary on each call. For an unknown id it returns an empty string
        /// instead of throwing.
        /// </summary>
        public string GetVariableCodeName(ImageProcessVariableId id)
        {
            var variables = GetAvailableVariables();
            if (variables.TryGetValue(id,out var variable) == false)
            {
                return string.Empty;
            }
            return variable.VariableName.CodeName;
        }

        /// <summary>
        /// Only the entries that came from the setting are returned, never the built-in
        /// original-image entry.
        /// </summary>
        public ImageProcessVariableListSetting ToSetting()
        {
            return new ImageProcessVariableListSetting(
                _variableSources
                    .Select(p => p.Value)
                    .ToArray());
        }
    }
}
