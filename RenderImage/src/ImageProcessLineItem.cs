/*
 * Presents one processing line as an item of a list control. The item has no check state: it
 * always reports checked, ignores SetChecked and its observable completes without emitting.
 * CreateControlAndBind builds an ImageProcessLineControl bound to the stored line, properties,
 * file and method groups, and the caller owns the returned binding. Dispose is empty because the
 * bindings live in that returned disposable.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using ControlExtensions;
using ImageProcess;

namespace RenderImage;

public class ImageProcessLineItem : IListableItem<ImageProcessLineProperty, IDisposable>, IDisposable
{
    private readonly ImageProcessLineProperty _imageProcessLine;
    private readonly ImageProcessProperties _imageProcessProperties;
    private readonly ImageFileProperty _selectedFile;
    private readonly ImageProcessMethodGroup[] _methodGroups;

    public ImageProcessLineItem(
        ImageProcessLineProperty imageProcessLineProperty,
        ImageProcessProperties imageProcessProperties,
        ImageFileProperty selectedFile,
        ImageProcessMethodGroup[] methodGroups)
    {
        _imageProcessLine = imageProcessLineProperty;
        _imageProcessProperties = imageProcessProperties;
        _selectedFile = selectedFile;
        _methodGroups = methodGroups;
    }

    public void SetChecked(bool value)
    {
    }

    public bool GetChecked()
    {
        return true;
    }

    public IObservable<bool> CheckChangedAsObservable()
    {
        return Observable.Empty<bool>();
    }

    public ImageProcessLineProperty Item => _imageProcessLine;

    public (Control, IDisposable) CreateControlAndBind()
    {
        var control = new ImageProcessLineControl();

        return (
            control, control.Bind(_imageProcessLine, _imageProcessProperties, _selectedFile, _methodGroups));
    }

    public void Dispose()
    {
    }
}
