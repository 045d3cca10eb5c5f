/*
 * Gives a process argument two forms. The property form can be shown as a display string and
 * turned into a setting. The setting form can be turned back into a property using a variable
 * list, and can produce a code name given the variable source and a reference flag.
 */
namespace ImageProcess
{
    public interface IImageProcessParameterValueProperty
    {
        IImageProcessParameterValueSetting ToSetting();
        string GetDisplayString();
    }

    /// <summary>
    /// 加工時の品の先頭が入ることがある。それに使う。
    /// </summary>
    public interface IImageProcessParameterValuePropertyReference : IImageProcessParameterValueProperty
    {
        ImageProcessVariableProperty Variable { get; }
    }


    /// <summary>
    /// 保存するときなどに使う、参照情報情報をもった引数情報。
    /// シーケンス実行時でも使うかもしれない。
    /// </summary>
    public interface IImageProcessParameterValueSetting
    {
        IImageProcessParameterValueProperty ToProperty(ImageProcessVariableListProperty variables);
        string GetCodeName(ImageProcessVariableListSource variables, bool isReference);
    }
}
