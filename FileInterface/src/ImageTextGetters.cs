using System.Reactive.Disposables;
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// Reads one footer text from a displayed image.
/// </summary>
public interface IImageTextGetter
{
    ImageTextProperty GetImageText(DisplayImageProperty displayImageProperty);
}

/// <summary>
/// A footer text that follows the image; null means there is nothing to show. Disposing stops
/// following.
/// </summary>
public class ImageTextProperty(IReadonlyReactiveProperty<string?> textProperty, IDisposable resource) : IDisposable
{
    public IReadonlyReactiveProperty<string?> TextProperty => textProperty;

    public void Dispose()
    {
        textProperty.Dispose();
        resource.Dispose();
    }
}

/// <summary>
/// Bit depth and channels of the original image, e.g. "8bit 3ch".
/// </summary>
public class ImageTypeTextGetter : IImageTextGetter
{
    public ImageTextProperty GetImageText(DisplayImageProperty displayImageProperty) =>
        new(new NullReadonlyReactiveProperty<string?>(
                displayImageProperty.OriginalRenderImageProperty.ImageTypeConverter.GetImageType().GetTypeDisplayString()),
            Disposable.Empty);
}

/// <summary>
/// Size of the original image's area that the selector picks.
/// </summary>
public class RoiSizeTextGetter(IImageRoiSelector roiSelector) : IImageTextGetter
{
    public ImageTextProperty GetImageText(DisplayImageProperty displayImageProperty) =>
        new(roiSelector.SelectRoiValue(displayImageProperty.OriginalRenderImageProperty.SizeTextProperty.RoiValues), Disposable.Empty);
}

/// <summary>
/// One summary value of the original image's area that the selector picks, one value per channel
/// joined by ", "; null while no summary exists.
/// </summary>
public class RoiSummaryTextGetter(IImageRoiSelector roiSelector, IImageSummaryKey summaryKey) : IImageTextGetter
{
    public ImageTextProperty GetImageText(DisplayImageProperty displayImageProperty)
    {
        var summaryList = roiSelector.CreateSummaryListProperty(displayImageProperty.OriginalRenderImageProperty.ImageSummariesProperty);
        return new(summaryList.ToReadonlyReactiveProperty(list => list.IsEmpty
                ? null
                : string.Join(", ", list.Summaries.Select(s => s.GetValue(summaryKey)?.DoubleTo8DigitString() ?? ""))),
            summaryList);
    }
}
