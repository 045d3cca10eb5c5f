/*
 * Builds a default parameter source from a definition in two contexts: a live variable list, or a
 * stored setting with no selected file image. Each overload hands the factory a callback that
 * picks the last selectable variable of the parameter's type name. Last() throws
 * InvalidOperationException when there is none, which happens only if the factory calls the
 * callback.
 */
using System.Linq;
using ImageInterface;

namespace ImageProcess;

public static class ImageProcessParameterDefinitionExtensions
{
    public static ImageProcessParameterSource CreateDefaultParameterSource(
        this ImageProcessParameterDefinition definition,
        ImageProcessVariableListProperty variableListProperty,
        ImageProcessVariableProperty returnVariable, MatWrapper? selectedFileSource)
    {
        return new ImageProcessParameterSource(
            definition,
            definition.ParameterGetterFactory.CreateDefaultParameter(
                definition.ParameterInfo,
                selectedFileSource,
                p =>
                    variableListProperty
                        .GetSelectableVariables(p.ParameterType.Name, [returnVariable]).Last().Id));
    }

    public static ImageProcessParameterSource CreateDefaultParameterSource(
        this ImageProcessParameterDefinition definition,
        ImageProcessSetting imageProcessSetting)
    {
        var variableSettings = imageProcessSetting.VariableListSetting.VariableSettings;
        return new ImageProcessParameterSource(
            definition,
            definition.ParameterGetterFactory.CreateDefaultParameter(
                definition.ParameterInfo,
                null,
                p =>
                    variableSettings.GetSelectableVariables(
                            variableSettings.Where(s => s.Id.Equals(imageProcessSetting.ReturnVariableId)).ToArray(),
                            p.ParameterType.Name, variableSettings.Select(v => v.Id).ToArray(), v => v.IdAndTypeName)
                        .Last().Id));
    }
}
