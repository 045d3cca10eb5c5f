/*
 * Derives reactive reference-image state from the selected reference file. The file's core
 * properties come first, then the rendered image once processing has ended. A flag tells whether a
 * difference against the current image should be shown. Files that aren't ImageFileProperty map to
 * null or false. Dispose releases all three derived properties.
 */
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ImageProcess;
using ReactiveUtility;

namespace RenderImage;

public class ImageReferenceProperties : IDisposable
{
    private readonly IReadonlyReactiveProperty<RenderImageProperty?> _referenceImageProperty;
    private readonly IReadonlyReactiveProperty<ImageCoreProperties?> _referenceFileProperty;
    private readonly IReadonlyReactiveProperty<bool> _showDifference;

    public ImageReferenceProperties(IReadonlyReactiveProperty<IFileContentProperty?> referenceProperty,
        IReactiveProperty<bool> showDifference, ImageFilePaths imageFilePaths)
    {
        _referenceFileProperty = referenceProperty
            .ToReadonlyReactiveProperty(f =>
                f is ImageFileProperty imageProperty ?
                    imageProperty.ImageCoreProperties : null)
            .ToSingleReadonlyNullable();
        // Stays null while the reference is absent or still processing, so consumers only ever see
        // a finished image.
        _referenceImageProperty = _referenceFileProperty
            .ToReadonlyReactiveProperty(i => i is { Processing: false } ? i.RenderImageProperty : null);
        // True only when showDifference is on and the reference is an image file whose
        // DisplayFilePath differs from the current one, so comparing an image with itself gives
        // false.
        _showDifference = showDifference.MergeReadonlyReactiveProperty(referenceProperty,
            (show, reference) => show && reference is ImageFileProperty imageProperty &&
                                 !imageProperty.DisplayFilePath.Equals(imageFilePaths.DisplayFilePath));
    }

    public IReadonlyReactiveProperty<RenderImageProperty?> ReferenceImageProperty => _referenceImageProperty;

    public IReadonlyReactiveProperty<bool> ShowDifference => _showDifference;

    public void Dispose()
    {
        // The image property is disposed before the file property it is derived from.
        _referenceImageProperty.Dispose();
        _referenceFileProperty.Dispose();
        _showDifference.Dispose();
    }
}
