/*
 * Builds the editable model of one processing line, made of a chosen method, its return variable
 * and a list of parameter properties. The list is derived from the method property, so a new
 * method rebuilds the parameters. The rebuild carries values over from the parameters it replaces:
 * first by equal definition, then by a parameter of the same type whose name is a prefix match,
 * and otherwise by a default. ToSource snapshots the current state, and Dispose releases the
 * derived list and the method property.
 */
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;

namespace ImageProcess;

public class ImageProcessLineProperty : IDisposable
{
    private readonly IReactiveProperty<ImageProcessMethod> _imageProcessMethod;
    private readonly ImageProcessVariableProperty _returnValue;
    private readonly IReadonlyReactiveProperty<DisposableList<ImageProcessParameterProperty>> _parameters;

    public ImageProcessLineProperty(
        ImageProcessLineSource source, ImageProcessVariableListProperty variableList, MatWrapper? selectedFileSource)
    {
        _imageProcessMethod = new ReactiveProperty<ImageProcessMethod>(source.Method);
        // The return variable is looked up by id in the shared variable list, not created here,
        // and is also passed on when default parameter values are made.
        _returnValue = variableList.GetVariable(source.ReturnVariableId);
        _parameters = _imageProcessMethod.ToReadonlyReactivePropertyForDisposable<ImageProcessMethod, DisposableList<ImageProcessParameterProperty>>((method, previous) =>
        {
            // With no previous list, the line's stored parameters are the candidates; otherwise
            // the current settings of the list being replaced are, so values the user edited carry
            // over to the new method.
            var previousSource = previous is null
                ? source.Parameters
                : previous.Values.Select(p => p.GetSetting()).ToArray();
            // ToDictionary throws if two candidates share an equal definition.
            var previousSourceDictionary = previousSource.ToDictionary(
                p => p.Definition, p => p);
            var sources = method.Parameters.Select(p =>
            {
                // An equal definition reuses the whole stored source unchanged.
                if (previousSourceDictionary.TryGetValue(p, out var equalSource))
                {
                    return equalSource;
                }

                // Takes the first candidate of the same type whose name is a prefix match. For
                // example, going from BitwiseAndScalar(source, scalar) to BitwiseAndImage(source1,
                // source2), both source1 and source2 take the value of source, because both names
                // start with "source", while scalar is skipped because its type differs.
                var compatible =
                    previousSource.FirstOrDefault(d => IsCompatibleParameter(d.Definition, p));
                if (compatible != null)
                {
                    return new ImageProcessParameterSource(p, compatible.ValueSetting);
                }

                // No match, so the parameter definition builds its own default, which may use the
                // variable list, the return variable and the selected file image.
                return p.CreateDefaultParameterSource(variableList, _returnValue, selectedFileSource);
            }).Select(s => new ImageProcessParameterProperty(s, variableList));
            return new DisposableList<ImageProcessParameterProperty>(sources);
        });
        return;

        // Types must be identical, and either name may be the prefix of the other.
        static bool IsCompatibleParameter(ImageProcessParameterDefinition d1, ImageProcessParameterDefinition d2)
        {
            if (d1.ParameterInfo.ParameterType != d2.ParameterInfo.ParameterType)
            {
                return false;
            }

            return d1.ParameterName.StartsWith(d2.ParameterName) || d2.ParameterName.StartsWith(d1.ParameterName);
        }
    }

    public ImageProcessVariableProperty ReturnValue => _returnValue;

    public IReadonlyReactiveProperty<DisposableList<ImageProcessParameterProperty>> Parameters =>
        _parameters;

    public IReactiveProperty<ImageProcessMethod> ImageProcessMethod => _imageProcessMethod;

    /// <summary>
    /// Snapshots the current method, the return variable id and each parameter's current setting
    /// into a plain source.
    /// </summary>
    public ImageProcessLineSource ToSource() =>
        new(_imageProcessMethod.Value, _returnValue.Id,
            _parameters.Value.Values.Select(p => p.GetSetting()).ToArray());

    /// <summary>
    /// Produces text of the form "name = Group(p1, p2)", built from the return variable's display
    /// name, the method group's display name and each parameter's display string.
    /// </summary>
    public string CreateDisplayString()
    {
        var parametersString =
            string.Join(", ", _parameters.Value.Values.Select(p => p.ParameterValue.Value.GetDisplayString()));
        var methodString = _imageProcessMethod.Value.DisplayNames.MethodGroupDisplayName;
        return $"{_returnValue.ValueString.Value.DisplayName} = {methodString}({parametersString})";
    }

    public void Dispose()
    {
        // The derived parameter list is disposed before the method property it is built from.
        _parameters.Dispose();
        _imageProcessMethod.Dispose();
    }
}
