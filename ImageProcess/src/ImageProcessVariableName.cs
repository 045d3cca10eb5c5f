/*
 * Supplies two kinds of variable name. For a user-given name, display and code name are the same
 * string. The original image has a localized display text and a fixed code name.
 */
using ImageInterface;

namespace ImageProcess
{
    public class ImageProcessVariableName : IImageProcessVariableName
    {
        private readonly string _name;
        public ImageProcessVariableName(string name)
        {
            _name = name;
        }
        public string DisplayName => _name;
        public string CodeName => _name;
    }
    public class ImageProcessVariableNameOriginalImage : IImageProcessVariableName
    {
        public string DisplayName => ImageDebuggerResource.Properties.Resources.Text_OriginalImageForProcess;
        public string CodeName => "OriginalImage";
    }
}
