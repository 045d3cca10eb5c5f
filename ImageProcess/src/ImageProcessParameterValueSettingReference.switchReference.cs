/*
 * Stores a variable Id just like the plain reference setting, but emits different code. When
 * isReference is true, it returns the variable's code name. Otherwise it returns a call that
 * fetches the image by that name from ReferenceImages with Token.
 */
using System.Runtime.Serialization;

namespace ImageProcess;

[DataContract(Name = "ImageProcessParameterValueSettingSwitchReference", Namespace = "")]
public class ImageProcessParameterValueSettingSwitchReference : IImageProcessParameterValueSetting
{
    [DataMember(Name = "Id", IsRequired = true)]
    private readonly ImageProcessVariableId _id;

    public ImageProcessParameterValueSettingSwitchReference(ImageProcessVariableId id)
    {
        _id = id;
    }

    public IImageProcessParameterValueProperty ToProperty(ImageProcessVariableListProperty variables)
    {
        return new ImageProcessParameterValuePropertySwitchReference(variables.GetVariable(_id));
    }

    public string GetCodeName(ImageProcessVariableListSource variables, bool isReference)
    {
        var variableCodeName = variables.GetVariableCodeName(_id);
        if (isReference) return variableCodeName;
        // For a code name Ref1 this yields ReferenceImages.GetImage("Ref1", Token).
        return $"ReferenceImages.GetImage(\"{variableCodeName}\", Token)";
    }
}
