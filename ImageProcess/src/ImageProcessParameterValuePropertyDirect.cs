/*
 * Parameter value held as plain text. It is displayed unchanged and converts back to a Direct
 * setting holding the same string.
 */
using ImageDebuggerResource.Properties;

namespace ImageProcess;

public class ImageProcessParameterValuePropertyDirect : IImageProcessParameterValueProperty
{
    private readonly string _value;

    public ImageProcessParameterValuePropertyDirect(string value)
    {
        _value = value;
    }

    public string Value => _value;

    public IImageProcessParameterValueSetting ToSetting()
    {
        return new ImageProcessParameterValueSettingDirect(_value);
    }

    public string GetDisplayString()
    {
        return _value;
    }
}
