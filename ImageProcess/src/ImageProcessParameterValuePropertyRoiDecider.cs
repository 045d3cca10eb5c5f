/*
 * Parameter value held as an ROI decider. Saving wraps the same decider instance in a setting. The
 * display text is the decider's display name followed by its parameters in parentheses, formatted
 * by ParameterCodeGetter.
 */
using ImageDebuggerResource.Properties;

namespace ImageProcess;

public class ImageProcessParameterValuePropertyRoiDecider : IImageProcessParameterValueProperty
{
    private readonly IImageProcessParameterRoiDecider _roiDecider;

    public ImageProcessParameterValuePropertyRoiDecider(IImageProcessParameterRoiDecider roiDecider)
    {
        _roiDecider = roiDecider;
    }

    public IImageProcessParameterValueSetting ToSetting()
    {
        return new ImageProcessParameterValueSettingRoiDecider(_roiDecider);
    }

    public string GetDisplayString()
    {
        var valueText = ParameterCodeGetter.ToParameterCode(_roiDecider.GetParameters());
        return _roiDecider.GetDisplayName() + "(" + valueText + ")";
    }

    public IImageProcessParameterRoiDecider RoiDecider => _roiDecider;
}
