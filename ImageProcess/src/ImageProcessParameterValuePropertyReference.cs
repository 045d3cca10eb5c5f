/*
 * Parameter value that points at a live variable. It is saved as the variable's Id. It is
 * displayed by reading the variable's current display name at call time, so a rename shows up
 * without rebuilding this object.
 */
using ImageDebuggerResource.Properties;

namespace ImageProcess;

public class ImageProcessParameterValuePropertyReference : IImageProcessParameterValuePropertyReference
{
    private readonly ImageProcessVariableProperty _variable;

    public ImageProcessParameterValuePropertyReference(ImageProcessVariableProperty variable)
    {
        _variable = variable;
    }

    public IImageProcessParameterValueSetting ToSetting()
    {
        return new ImageProcessParameterValueSettingReference(_variable.Id);
    }

    public string GetDisplayString()
    {
        return _variable.ValueString.Value.DisplayName;
    }

    public ImageProcessVariableProperty Variable => _variable;
}
