/*
 * In-memory pairing of a parameter definition with its value setting. ToSetting drops the
 * definition and keeps only its name, together with the same value setting instance.
 */
namespace ImageProcess;

public class ImageProcessParameterSource
{
    private readonly ImageProcessParameterDefinition _definition;
    private readonly IImageProcessParameterValueSetting _valueSetting;

    public ImageProcessParameterSource(ImageProcessParameterDefinition definition,
        IImageProcessParameterValueSetting valueSetting)
    {
        _definition = definition;
        _valueSetting = valueSetting;
    }

    public ImageProcessParameterDefinition Definition => _definition;
    public IImageProcessParameterValueSetting ValueSetting => _valueSetting;

    public ImageProcessParameterSetting ToSetting()
    {
        return new ImageProcessParameterSetting(_definition.ParameterName, _valueSetting);
    }
}
