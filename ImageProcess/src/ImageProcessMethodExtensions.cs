/*
 * Builds a new processing line for a chosen method. It creates a return variable with a fresh,
 * unused name and adds it to the shared variable list. It then asks each of the method's parameter
 * definitions for a default source, passing the same list, the new variable and the selected file
 * image. The variable's name is the method group's display name, plus a localized image word when
 * the method returns a MatWrapper, with spaces removed and a number added if the name is taken.
 */
using System.Linq;
using ImageDebuggerResource.Properties;
using ImageInterface;

namespace ImageProcess;

public static class ImageProcessMethodExtensions
{
    public static ImageProcessLineProperty CreateNewImageProcessLine(
        this ImageProcessMethod imageProcessMethod, ImageProcessVariableListProperty variableList,
        MatWrapper selectFileSource)
    {
        var returnVariable = new ImageProcessVariableProperty(new ImageProcessVariableSource(
            ImageProcessVariableId.CreateNew(),
            imageProcessMethod.ReturnValueType.Name,
            new ImageProcessVariableName(GetNewVariableName(imageProcessMethod, variableList))));
        // The variable is registered before the parameter defaults are built, so the list they
        // receive already holds it.
        variableList.Add(returnVariable);
        return new ImageProcessLineProperty(new ImageProcessLineSource(
                imageProcessMethod,
                returnVariable.Id,
                imageProcessMethod.Parameters
                    .Select(p => p.CreateDefaultParameterSource(variableList, returnVariable, selectFileSource))
                    .ToArray()),
            variableList,
            selectFileSource);
    }

    private static string GetNewVariableName(ImageProcessMethod imageProcessMethod,
        ImageProcessVariableListProperty variableList)
    {
        var baseName = imageProcessMethod.DisplayNames.MethodGroupDisplayName +
                             GetVariableTypeName(imageProcessMethod.ReturnValueType);
        var removedSpaceText = baseName.Replace(" ", "");
        // Code names must be unique here, because ToDictionary throws on a repeated key.
        var usedVariableNames = variableList.GetAllVariables().Select(v => v.ValueString.Value.CodeName)
            .ToDictionary(s => s, s => s);
        var name = removedSpaceText;
        var i = 1;
        // The first retry uses 2, not 1: if "BlurImage" and "BlurImage2" are taken, the loop tries
        // "BlurImage2" and then returns "BlurImage3".
        while (usedVariableNames.ContainsKey(name))
        {
            i++;
            name = removedSpaceText + i;
        }

        return name;
    }

    private static string GetVariableTypeName(Type returnValueType)
    {
        if (returnValueType == typeof(MatWrapper)) return Resources.Text_Image;
        // Only MatWrapper gets a suffix, so other return types use the group name alone.
        return "";
    }
}
