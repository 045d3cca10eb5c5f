/*
 * Builds an ImageProcessSource from an ImageProcessSetting. Each line setting is matched to a
 * method by key and its parameters are resolved. The resulting lines are bundled with the variable
 * list and the setting's return variable id.
 */
using ImageProcess;

namespace RenderImage;

public static class ImageProcessSourceFactory
{
    public static ImageProcessSource CreateImageProcessSource(
        ImageProcessMethod[] imageProcessMethods, ImageProcessSetting imageProcessSetting)
    {
        var imageProcessLineSources = imageProcessSetting.LineSettings
            .Select(lineSetting =>
            {
                // A line setting whose MethodKey matches no method yields null and is filtered out
                // below, so that line is dropped without an error.
                var method = imageProcessMethods.FirstOrDefault(m => m.Key.Equals(lineSetting.MethodKey));
                if (method == null)
                {
                    return null;
                }

                // If a parameter name repeats, only its first entry is kept; ToDictionary would
                // throw on duplicate keys without the grouping.
                var existDictionary = lineSetting.Parameters
                    .GroupBy(p => p.ParameterName)
                    .ToDictionary(g => g.Key, g => g.First());
                // Parameters follow the method's declared order. Declared names missing from the
                // setting get defaults built from the whole setting, and setting entries the
                // method doesn't declare are ignored.
                var parameterSources = method.Parameters.Select(p =>
                    existDictionary.TryGetValue(p.ParameterName, out var parameter) ?
                        new ImageProcessParameterSource(p, parameter.ValueSetting) :
                        p.CreateDefaultParameterSource(imageProcessSetting))
                    .ToArray();

                return new ImageProcessLineSource(method, lineSetting.ReturnVariableId, parameterSources);
            })
            .Where(m => m != null)
            .Select(m => m!)
            .ToArray();

        var imageProcessVariableListSource =
            new ImageProcessVariableListSource(imageProcessSetting.VariableListSetting);
        return new ImageProcessSource(
            imageProcessVariableListSource,
            imageProcessLineSources,
            imageProcessSetting.ReturnVariableId);
    }
}
