/*
 * Pairs a variable id with a type name string, both fixed at construction.
 */
namespace ImageProcess
{
    public class ImageProcessVariableIdAndTypeName
    {
        private readonly ImageProcessVariableId _id;
        private readonly string _typeName;

        public ImageProcessVariableIdAndTypeName(ImageProcessVariableId id, string typeName)
        {
            _id = id;
            _typeName = typeName;
        }

        public ImageProcessVariableId Id => _id;
        public string TypeName => _typeName;
    }
}
