/*
 * Behaves like the plain reference value: it points at a live variable and is displayed by its
 * current name. It is saved as a SwitchReference setting, however, which emits different code.
 */
using ImageDebuggerResource.Properties;

namespace ImageProcess;

public class ImageProcessParameterValuePropertySwitchReference : IImageProcessParameterValuePropertyReference
{
    private readonly ImageProcessVariableProperty _variable;

    public ImageProcessParameterValuePropertySwitchReference(ImageProcessVariableProperty variable)
    {
        _variable = variable;
    }

    public IImageProcessParameterValueSetting ToSetting()
    {
        return new ImageProcessParameterValueSettingSwitchReference(_variable.Id);
    }

    public string GetDisplayString()
    {
        return _variable.ValueString.Value.DisplayName;
    }

    public ImageProcessVariableProperty Variable => _variable;
}
