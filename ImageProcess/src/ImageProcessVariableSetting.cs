/*
 * Defines two immutable records of a variable. The serializable setting stores the name as a plain
 * string. The runtime source holds the name as IImageProcessVariableName, so it can be either a
 * user name or the fixed original-image name.
 */
using System.Runtime.Serialization;
using ImageInterface;

namespace ImageProcess
{
    [DataContract(Name = "ImageProcessVariableSetting",Namespace = "")]
    public class ImageProcessVariableSetting
    {
        /// <summary>
        /// All three members are required, so a serialized entry missing any of them fails to
        /// deserialize. The readonly fields are filled by the serializer.
        /// </summary>
        [DataMember(Name ="Id",IsRequired = true)]
        private readonly ImageProcessVariableId _id;
        [DataMember(Name ="TypeName",IsRequired = true)]
        private readonly string _typeName;
        [DataMember(Name ="VariableName",IsRequired = true)]
        private readonly string _variableName;

        public ImageProcessVariableSetting(
            ImageProcessVariableId id,
            string typeName,
            string variableName)
        {
            _id = id;
            _typeName = typeName;
            _variableName = variableName;
        }

        public ImageProcessVariableId Id => _id;

        public string TypeName => _typeName;

        public string VariableName => _variableName;

        /// <summary>
        /// Builds a new id-and-type pair on each access.
        /// </summary>
        public ImageProcessVariableIdAndTypeName IdAndTypeName => new ImageProcessVariableIdAndTypeName(_id, _typeName);
    }

    public class ImageProcessVariableSource
    {
        private readonly ImageProcessVariableId _id;
        private readonly string _typeName;
        /// <summary>
        /// ImageProcessVariableListSource fills this either with the original-image name or with a
        /// plain name built from the stored string.
        /// </summary>
        private readonly IImageProcessVariableName _variableName;

        public ImageProcessVariableSource(
            ImageProcessVariableId id,
            string typeName,
            IImageProcessVariableName variableName)
        {
            _id = id;
            _typeName = typeName;
            _variableName = variableName;
        }

        public ImageProcessVariableId Id => _id;

        public string TypeName => _typeName;

        public IImageProcessVariableName VariableName => _variableName;
    }
}
