/*
 * Holds one loaded image file's display state and keeps an ImageCoreProperties bundle (render,
 * display, summary chart, position, processing status) current as the image processor or the
 * reference content changes. Each such change first disposes the previous processing task. It then
 * publishes a bundle built from a clone of the source and marked as processing, and starts a
 * cancellable task whose result replaces that bundle unless the object is disposed first. One lock
 * orders these replacements against Dispose. The settings, data values, footer text and current
 * image data are all read from whichever bundle is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using ControlExtensions;
using DataKeyValue;
using FileInterface;
using ImageInterface;
using OpenCvSharp;
using ReactiveUtility;
using ThreadExtensions;

namespace RenderImage;

public class ImageFileProperty : IFileContentProperty
{
    private readonly FolderTree.CellPath _cellPath;
    private readonly DisplayFilePath _displayFilePath;
    private readonly MatWrapper _source;
    private readonly ImageFileViewProperties _imageFileViewProperties;
    private readonly IFileFolderLayoutProperty _fileFolderLayoutProperty;
    private readonly Subject<IImageSideBarControlSetting> _imageSideBarShowRequestSubject;
    private readonly ImageProcessProperty _imageProcessProperty;
    private readonly ImageReferenceProperties _imageReferenceProperties;
    private readonly ReactivePropertyForDisposable<ImageCoreProperties> _imageCoreProperties;
    /// <summary>
    /// Shared by the change subscription, the task completion callback and Dispose, so a finished
    /// task cannot publish into properties that Dispose is tearing down.
    /// </summary>
    private readonly object _disposeLock = new();
    private bool _disposed;
    /// <summary>
    /// Stays null until the first processor/reference change passes the filter below.
    /// </summary>
    private CancellableTask<ImageProcessScript.ImageProcessResult>? _imageProcessTask;
    private readonly IDisposable _imageProcessBind;
    /// <summary>
    /// Combines the current processor with the current reference, so a change to either one emits a
    /// new pair.
    /// </summary>
    private IReadonlyReactiveProperty<ReferenceAndImageProcessor> _imageProcessAndReferenceProperty;

    public ImageFileProperty(ImageFilePaths imageFilePaths,
        MatWrapper source,
        ImageFileSetting imageFileSetting,
        ImageFileViewProperties imageFileViewProperties,
        IFileFolderLayoutProperty fileFolderLayoutProperty,
        IReactiveProperty<bool> showDifference,
        IReadonlyReactiveProperty<IFileContentProperty> referenceProperty,
        ImageRenderPosition defaultPosition)
    {
        _cellPath = imageFilePaths.CellPath;
        _displayFilePath = imageFilePaths.DisplayFilePath;
        _source = source;
        _imageFileViewProperties = imageFileViewProperties;
        _fileFolderLayoutProperty = fileFolderLayoutProperty;
        _imageProcessProperty = new ImageProcessProperty(imageFileSetting.ImageProcessSetting);
        _imageReferenceProperties = new ImageReferenceProperties(referenceProperty, showDifference, imageFilePaths);
        // The first bundle is built before any processing runs, from a default result over a clone
        // of the source with a before-process status, so the view has an image at once.
        _imageCoreProperties = new ReactivePropertyForDisposable<ImageCoreProperties>(
            CreateImageCoreProperties(ImageProcessScript.ImageProcessResult.CreateDefault(source.Clone()), imageFileSetting,
                _imageFileViewProperties.SideBarProperty,
                _imageReferenceProperties, defaultPosition, imageFilePaths, ImageProcessStatus.CreateBeforeProcess()));
        _imageProcessAndReferenceProperty =
            _imageProcessProperty.Processor.MergeReadonlyReactiveProperty(
                referenceProperty,
                (i, r) => new ReferenceAndImageProcessor(r, i));
        // DistinctUntilChanged relies on the pair's value equality, so re-emitting the same
        // processor and reference starts no new run. The Where step holds processing back while
        // the reference is still a LoadingFileContentProperty.
        _imageProcessBind = _imageProcessAndReferenceProperty
            .ValueChangedAsObservable().DistinctUntilChanged()
            .Where(r => r.Reference is not LoadingFileContentProperty)
            .SubscribeWithCatch(referenceAndImageProcessor =>
            {
                lock (_disposeLock)
                {
                    // Disposes the earlier run before replacing it, so only the latest task's
                    // callback is kept in the field.
                    _imageProcessTask?.Dispose();
                    var previous = _imageCoreProperties.Value;
                    // Takes the position from the bundle being replaced, so the current position
                    // carries over into the rebuilt bundle instead of resetting to the default.
                    var position = GetInheritedPosition(defaultPosition, previous);
                    _imageCoreProperties.SetValue(
                        CreateImageCoreProperties(
                            ImageProcessScript.ImageProcessResult.CreateDefault(source.Clone()), imageFileSetting,
                            _imageFileViewProperties.SideBarProperty,
                            _imageReferenceProperties, position, imageFilePaths, ImageProcessStatus.CreateProcessing()));
                    // The processor is given the source, whether this object equals the current
                    // reference (this file is its own reference), the reference images and the
                    // cancellation token.
                    _imageProcessTask = new CancellableTask<ImageProcessScript.ImageProcessResult>(token =>
                        referenceAndImageProcessor.ImageProcessor.Process(source, Equals(referenceProperty.Value),
                            new ReferenceImages(referenceProperty), token), processed =>
                    {
                        lock (_disposeLock)
                        {
                            // The completion callback can arrive after Dispose. The result is then
                            // disposed instead of being set into the already disposed reactive
                            // property.
                            if (_disposed)
                            {
                                processed.Dispose();
                                return;
                            }

                            // Uses the position captured when this run started, not the position
                            // at completion time.
                            _imageCoreProperties.SetValue(
                                CreateImageCoreProperties(processed, imageFileSetting,
                                    _imageFileViewProperties.SideBarProperty, _imageReferenceProperties, position,
                                    imageFilePaths, ImageProcessStatus.CreateAfterProcess(processed.ErrorMessage)));
                        }
                    });
                }
            });
        _imageSideBarShowRequestSubject = new Subject<IImageSideBarControlSetting>();
    }

    public MatWrapper Source => _source;
    public FolderTree.CellPath CellPath => _cellPath;
    public DisplayFilePath DisplayFilePath => _displayFilePath;
    public ImageFileViewProperties ImageFileViewProperties => _imageFileViewProperties;
    public IFileFolderLayoutProperty FileFolderLayoutProperty => _fileFolderLayoutProperty;
    public ImageProcessProperty ImageProcessProperty => _imageProcessProperty;
    public IReadonlyReactiveProperty<ImageCoreProperties> ImageCoreProperties => _imageCoreProperties;

    public BindableControl<UIElement, IFileContentPropertyBind> CreateControl()
    {
        var control = new ImageRenderControl();
        return new BindableControl<UIElement, IFileContentPropertyBind>(control, () =>
        {
            return control.Bind(this);
        });
    }

    /// <summary>
    /// Reads the position from whichever bundle is current, so it can change after a processing run
    /// replaces the bundle.
    /// </summary>
    public IContentPosition GetCurrentValue() => _imageCoreProperties.Value.ImageRenderSynchronizeProperty.GetCurrentPosition();
    public Subject<IImageSideBarControlSetting> ImageSideBarShowRequestSubject => _imageSideBarShowRequestSubject;

    /// <summary>
    /// Rebuilds an ImageFileSetting from live state: the current range, the difference setting,
    /// each region converted to its setting under the same key, and the processor's source. It
    /// mirrors the setting the constructor receives.
    /// </summary>
    public IFileDefaultSetting GetDefaultSetting() =>
        new ImageFileSetting(new ImageFileRangeSetting(_imageCoreProperties.Value.RenderImageProperty.RangeProperty.Range.Value),
            _imageCoreProperties.Value.DisplayImageProperty.GetImageFileDifferenceSetting(),
            _imageCoreProperties.Value.RenderImageProperty.RegionsProperty.Value
                .ToDictionary(p => p.Key, p => p.Value.Value.ToSetting()),
            _imageProcessProperty.Processor.Value.ProcessSource.ToSetting());

    public IEnumerable<KeyValuePair<DataKey, DataValue>> CreateDataValues() =>
        ImageDataValuesFactory.CreateDataValues(_imageCoreProperties.Value.RenderImageProperty,
            _imageCoreProperties.Value.DisplayImageProperty,
            _imageFileViewProperties.SideBarProperty.DataKeys);

    /// <summary>
    /// Returns null when there is no 8-bit 3-channel display image. Otherwise it wraps an
    /// OpenCvSharp sub-matrix of that image limited to the current ROI rectangle.
    /// </summary>
    public DataValue? GetCurrentImageData()
    {
        var displayImage = _imageCoreProperties.Value.DisplayImageProperty.GetCurrentImage().U8C3DisplayImage;
        return displayImage == null
            ? null
            : DataValue.FromMat(new Mat(displayImage.Mat,
                _imageCoreProperties.Value.DisplayImageProperty.OriginalRenderImageProperty.RoiProperty.RoiProperty.Value));
    }

    /// <summary>
    /// Joins each footer entry whose show flag is on as "name : text", separated by two spaces. For
    /// entries "Mean"→"12" and "Max"→"255" this gives "Mean : 12  Max : 255". A null text leaves
    /// "Mean : ". The result is null when no entry is shown.
    /// </summary>
    public string? GetFooterText()
    {
        var getters = _imageFileViewProperties.SideBarProperty.ImageFooterProperty.AllTextProperty.Value
            .Where(p => p.ShowTextProperty.ShowProperty.Value).ToArray();
        if (!getters.Any()) return null;
        return string.Join("  ", getters.Select(textGetter => textGetter.ShowTextProperty.Name.Value + " : " + GetImageText(textGetter)));
    }

    /// <summary>
    /// The text object is disposed right after its current value is read, because only a one-off
    /// string is needed here.
    /// </summary>
    private string? GetImageText(ImageFooterTextProperty textGetter)
    {
        using var text = textGetter.ImageTextGetter
            .GetImageText(_imageCoreProperties.Value.DisplayImageProperty);
        return text.TextProperty.Value;
    }

    public string ContentTypeName => ImageFileContentTypeName;
    /// <summary>
    /// Yields the class name string "ImageFileProperty".
    /// </summary>
    public static string ImageFileContentTypeName => $"{nameof(ImageFileProperty)}";

    /// <summary>
    /// Layers the display property on top of the render property built from the processed image,
    /// with the setting's range and regions. The reference and difference settings are added there,
    /// and ImageFileDifferenceSetting.Default is used when the setting has none. The summary chart
    /// factory is wrapped by SharableFactory and reads the render property's summaries.
    /// </summary>
    private static ImageCoreProperties CreateImageCoreProperties(
        ImageProcessScript.ImageProcessResult imageProcessResult,
        ImageFileSetting imageFileSetting, ImageSideBarProperty sideBarProperty,
        ImageReferenceProperties referenceProperties,
        ImageRenderPosition defaultPosition, ImageFilePaths imageFilePaths, ImageProcessStatus processStatus)
    {
        var source = imageProcessResult.Image;
        var renderImageProperty = new RenderImageProperty(source,
            imageFileSetting.Range, imageFileSetting.Regions,
            sideBarProperty.SelectableRoiProperty,
            sideBarProperty.ImageSummaryKeysProperty,
            imageFilePaths.DisplayFilePath);
        var displayImageProperty = new DisplayImageProperty(renderImageProperty,
            sideBarProperty.ImageSummaryKeysProperty,
            referenceProperties.ShowDifference, referenceProperties.ReferenceImageProperty,
            imageFileSetting.Difference ?? ImageFileDifferenceSetting.Default);
        var summaryChartProperty = SharableFactory.CreateSharable(() =>
            ChartValuesPropertyFactory.ChartOriginalSummaryProperty(sideBarProperty.DataKeys, imageFilePaths.DisplayFilePath, renderImageProperty.ImageSummariesProperty));
        return new ImageCoreProperties(renderImageProperty, displayImageProperty, summaryChartProperty,
            defaultPosition, imageFilePaths, processStatus, imageProcessResult);
    }

    private static ImageRenderPosition GetInheritedPosition(ImageRenderPosition defaultPosition,
        ImageCoreProperties? previous)
    {
        // No earlier bundle means nothing to inherit, so the caller's default position is used.
        if (previous == null) return defaultPosition;
        return previous.ImageRenderSynchronizeProperty.GetCurrentPosition();
    }

    public void Dispose()
    {
        // A second call returns at once. The subscription is disposed first, so no new rebuild can
        // start while the rest is torn down. The source goes last, after everything built from it.
        lock (_disposeLock)
        {
            if (_disposed) return;
            _disposed = true;
            _imageProcessBind.Dispose();
            _imageProcessAndReferenceProperty.Dispose();
            _imageProcessTask?.Dispose();
            _imageCoreProperties.Dispose();
            _imageReferenceProperties.Dispose();
            _imageSideBarShowRequestSubject.Dispose();
            _imageProcessProperty.Dispose();
            _source.Dispose();
        }
    }

    /// <summary>
    /// Value-equal pair of reference and processor, so the stream's DistinctUntilChanged compares
    /// contents rather than instances.
    /// </summary>
    private class ReferenceAndImageProcessor
    {
        private readonly IFileContentProperty _reference;
        private readonly ImageProcessor _imageProcessor;

        public ReferenceAndImageProcessor(IFileContentProperty reference, ImageProcessor imageProcessor)
        {
            _reference = reference;
            _imageProcessor = imageProcessor;
        }

        public IFileContentProperty Reference => _reference;
        public ImageProcessor ImageProcessor => _imageProcessor;


        protected bool Equals(ReferenceAndImageProcessor other)
        {
            // The static object.Equals tolerates a null reference. The processor is compared
            // through its own Equals.
            return Equals(_reference, other._reference) && _imageProcessor.Equals(other._imageProcessor);
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type check keeps a derived type from comparing equal to this one.
            if (obj.GetType() != GetType()) return false;
            return Equals((ReferenceAndImageProcessor)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(_reference, _imageProcessor);
        }
    }
}
