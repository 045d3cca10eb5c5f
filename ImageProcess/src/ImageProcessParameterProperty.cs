/*
 * Editable, observable form of one parameter. The definition is fixed. The value sits in a
 * reactive property whose first value is the source's setting resolved against the variable list,
 * so changes can be observed and the value swapped out. GetSetting turns the current value back
 * into a source.
 */
using ReactiveUtility;

namespace ImageProcess;

public class ImageProcessParameterProperty : IDisposable
{
    private readonly ImageProcessParameterDefinition _definition;
    private readonly IReactiveProperty<IImageProcessParameterValueProperty> _parameterValue;

    public ImageProcessParameterProperty(ImageProcessParameterSource source,
        ImageProcessVariableListProperty variableList)
    {
        _definition = source.Definition;
        _parameterValue =
            new ReactiveProperty<IImageProcessParameterValueProperty>(source.ValueSetting.ToProperty(variableList));
    }

    public ImageProcessParameterDefinition Definition => _definition;

    public IReactiveProperty<IImageProcessParameterValueProperty> ParameterValue => _parameterValue;

    public ImageProcessParameterSource GetSetting()
    {
        // Reads the value at call time, so it reflects the latest assignment to ParameterValue.
        return new ImageProcessParameterSource(_definition, ParameterValue.Value.ToSetting());
    }

    public void Dispose()
    {
        // Only the reactive property is disposed; the value object it holds is left as is.
        _parameterValue.Dispose();
    }
}
