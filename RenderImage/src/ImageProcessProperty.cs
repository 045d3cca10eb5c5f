/*
 * Enumerates the available image-process method groups once and rejects any method key that
 * appears more than once across them. It then creates the initial ImageProcessor from a source
 * built from all methods together with the given setting. Executing SynchronizeProcess writes
 * whichever processor it receives, including null, into Processor.
 */
using ControlExtensions;
using ImageProcess;
using ReactiveUtility;
using System.Reactive.Disposables;

namespace RenderImage;

public class ImageProcessProperty : IDisposable
{
    private readonly ReactiveProperty<ImageProcessor?> _processor;
    private readonly SynchronizeCommand<ImageProcessor?> _synchronizeProcess;
    private readonly ImageProcessMethodGroup[] _imageProcessMethods;

    public ImageProcessProperty(ImageProcessSetting imageProcessSetting)
    {
        _imageProcessMethods = ImageProcessMethodEnumerator.EnumerateMethodGroups();

        // Flattens every group's methods, groups them by key and keeps the keys seen more than
        // once. For keys A, B, A this yields A's MethodCodeName, and the exception message becomes
        // "Duplicate Method (A's name)".
        var duplicate = _imageProcessMethods.SelectMany(g => g.Methods).Select(m => m.Key).GroupBy(k => k, k => k).Where(g => g.Count() != 1).Select(g => g.Key.MethodCodeName).ToArray();
        if (duplicate.Any())
        {
            var text = string.Join(", ", duplicate);
            throw new InvalidOperationException($"Duplicate Method ({text})");
        }

        _processor = new ReactiveProperty<ImageProcessor?>(new ImageProcessor(ImageProcessSourceFactory.CreateImageProcessSource(_imageProcessMethods.SelectMany(g => g.Methods).ToArray(), imageProcessSetting)));
        _synchronizeProcess = new SynchronizeCommand<ImageProcessor?>(i => _processor.SetValue(i));
    }

    public ReactiveProperty<ImageProcessor?> Processor => _processor;
    public SynchronizeCommand<ImageProcessor?> SynchronizeProcess => _synchronizeProcess;
    public ImageProcessMethodGroup[] ImageProcessMethods => _imageProcessMethods;

    public void Dispose()
    {
        _processor.Dispose();
        _synchronizeProcess.Dispose();
    }
}
