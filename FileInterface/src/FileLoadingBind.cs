using System.Windows;
using ControlExtensions;
using FolderTree;
using ImageInterface;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// Binds whichever control a file's content currently gives, and rebinds when it changes (for
/// example when loading ends); disposing unbinds the current one.
/// </summary>
public class FileLoadingBind : IDisposable
{
    private readonly DisplayFilePath _displayFilePath;
    private readonly IReadonlyReactiveProperty<BindableControl<UIElement, IFileContentPropertyBind>> _controlProperty;
    private readonly IReadonlyReactiveProperty<IFileContentPropertyBind> _propertyBind;

    public FileLoadingBind(DisplayFilePath displayFilePath, FolderOrFileNodeKey folderOrFileNodeKey,
        IReadonlyReactiveProperty<BindableControl<UIElement, IFileContentPropertyBind>> controlProperty)
    {
        _displayFilePath = displayFilePath;
        _controlProperty = controlProperty;
        // The previous bind is disposed before the next control is bound.
        _propertyBind = controlProperty.ToReadonlyReactivePropertyForDisposable(c => c.Bind());
    }

    public DisplayFilePath DisplayFilePath => _displayFilePath;
    public IReadonlyReactiveProperty<IFileContentPropertyBind> PropertyBind => _propertyBind;

    public void Dispose()
    {
        _propertyBind.Dispose();
        _controlProperty.Dispose();
    }
}
