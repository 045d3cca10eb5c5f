/*
 * Parameter value held as a scalar setting. Saving wraps the same setting instance. The display
 * joins the values with the current culture, which can differ from the generated code.
 */
using System.Globalization;
using System.Linq;
using ImageDebuggerResource.Properties;

namespace ImageProcess;

public class ImageProcessParameterValuePropertyScalar : IImageProcessParameterValueProperty
{
    private readonly ImageProcessScalarSetting _setting;

    public ImageProcessParameterValuePropertyScalar(ImageProcessScalarSetting setting)
    {
        _setting = setting;
    }


    public IImageProcessParameterValueSetting ToSetting()
    {
        return new ImageProcessParameterValueSettingScalar(_setting);
    }

    public ImageProcessScalarSetting Setting => _setting;

    public string GetDisplayString()
    {
        // With values 0 and 0.5, an English culture shows "0, 0.5", while a German culture shows
        // "0, 0,5".
        var valueText = string.Join(", ", _setting.GetValues().Select(d => d.ToString(CultureInfo.CurrentCulture)));
        return Resources.Text_Scalar + "(" + valueText + ")";
    }
}
