namespace FileInterface;

/// <summary>
/// One footer item: its name and show flag, and how its text is read from a displayed image.
/// Disposing releases the resource that backs the name.
/// </summary>
public class ImageFooterTextProperty(ImageShowTextProperty showTextProperty, IImageTextGetter imageTextGetter, IDisposable resource) : IDisposable
{
    public ImageShowTextProperty ShowTextProperty => showTextProperty;

    public IImageTextGetter ImageTextGetter => imageTextGetter;

    public void Dispose() => resource.Dispose();
}
