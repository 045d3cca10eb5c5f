/*
 * Decides which render image to show for one source image: the original, a difference against a
 * reference image, or an empty placeholder while that difference is being computed. A merged
 * property passes the reference through only when difference display is on and the reference
 * matches this image in size and pixel type. Each distinct change of that reference swaps the
 * current image, starts a difference computation, or reuses the cached one. Callers subscribe to
 * one update stream that fires when the current image is swapped and when the current image
 * reports a display change. Dispose shares a lock with the computation's result callback, so a
 * result that arrives late is disposed rather than stored.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using ControlExtensions;
using DebugUtils;
using OpenCvSharp;
using ReactiveUtility;
using ThreadExtensions;
using Unit = System.Reactive.Unit;

namespace ImageInterface;

public class DisplayImageProperty : IDisposable
{
    /// <summary>
    /// Starts with a value, so each new subscriber gets one update at once.
    /// </summary>
    private readonly BehaviorSubject<Unit> _displayImageUpdateSubject = new(Unit.Default);
    private readonly object _disposeLock = new();
    private readonly object _constructionStackTrace = new();
    private readonly RenderImageProperty _originalRenderImageProperty;
    private readonly ReactiveProperty<IRenderImageProperty> _currentRenderImageProperty;
    private readonly IReadonlyReactiveProperty<DifferenceImageProperty?> _differenceImageReactiveProperty;
    private DifferenceAndReference? _differenceAndReference;
    private readonly IReadonlyReactiveProperty<RenderImageProperty?> _canShowDifference;
    private readonly ImageFileDifferenceSetting _differenceSetting;
    private readonly IDisposable _bind;
    private CancellableTask<DifferenceImageProperty?>? _cancellableTask;
    private bool _isDisposed = false;

    public DisplayImageProperty(
        RenderImageProperty renderImageProperty,
        ImageSummaryKeysProperty imageSummaryKeysProperty,
        IReadonlyReactiveProperty<bool> showDifferenceProperty,
        IReadonlyReactiveProperty<RenderImageProperty?> getReference,
        ImageFileDifferenceSetting differenceSetting)
    {
        _originalRenderImageProperty = renderImageProperty;
        _differenceSetting = differenceSetting;

        // The placeholder stays current until the reference subscription sets a real image.
        _currentRenderImageProperty = new ReactiveProperty<IRenderImageProperty>(new NullRenderImageProperty());
        // Null unless the current image is a DifferenceImageProperty, so the original and the
        // placeholder both read as null here.
        _differenceImageReactiveProperty = _currentRenderImageProperty.ToReadonlyReactiveProperty(p => p as DifferenceImageProperty);
        _canShowDifference = showDifferenceProperty.MergeReadonlyReactiveProperty(getReference, (showDifference, reference) =>
        {
            if (!showDifference || reference is null)
            {
                return null;
            }

            // A reference with a different size or pixel type gives null, e.g. a 640x480 reference
            // against an 800x600 image, so the original is shown.
            if (!reference.Source.Size().Equals(renderImageProperty.Source.Size()) ||
                reference.Source.Type() != renderImageProperty.Source.Type())
            {
                return null;
            }

            return reference;
        });

        _bind = new CompositeDisposable(
            BindDisplayImageUpdate(_currentRenderImageProperty, _displayImageUpdateSubject),
            _canShowDifference.ValueChangedAsObservable().DistinctUntilChanged().SubscribeWithCatch(reference =>
            {
                // A computation started for an earlier reference is disposed before the new
                // reference is handled.
                _cancellableTask?.Dispose();

                if (reference is null)
                {
                    _currentRenderImageProperty.SetValue(renderImageProperty);
                    return;
                }

                // When the reference matches the cached pair, the stored difference is shown again
                // and nothing is recomputed.
                if (_differenceAndReference is not null && _differenceAndReference.Reference.Equals(reference))
                {
                    _currentRenderImageProperty.SetValue(_differenceAndReference.DifferenceImageProperty);
                    return;
                }

                // Shows nothing while the new difference is built.
                _currentRenderImageProperty.SetValue(new NullRenderImageProperty());
                _cancellableTask = new CancellableTask<DifferenceImageProperty?>(
                    _ => new DifferenceImageProperty(renderImageProperty, reference, differenceSetting, imageSummaryKeysProperty),
                    r =>
                    {
                        // Taken together with the lock in Dispose, so a result is either stored
                        // before disposal (and then disposed there) or disposed here once
                        // _isDisposed is set.
                        lock (_disposeLock)
                        {
                            if (!_isDisposed)
                            {
                                // Only one cached pair is kept, so the old difference is disposed
                                // before it is replaced.
                                _differenceAndReference?.Dispose();
                                _differenceAndReference = null;
                                _differenceAndReference = new DifferenceAndReference(r, reference);
                                _currentRenderImageProperty.SetValue(_differenceAndReference.DifferenceImageProperty);
                                return;
                            }
                            
                            r.Dispose();
                        }
                    });
            }));
    }

    public RenderImageProperty OriginalRenderImageProperty => _originalRenderImageProperty;

    public IObservable<Unit> DisplayImageUpdatedAsObservable()
    {
        return _displayImageUpdateSubject;
    }

    public IReadonlyReactiveProperty<DifferenceImageProperty?> DifferenceImageProperty => _differenceImageReactiveProperty;
    /// <summary>
    /// Holds the reference that passed the display, size and type checks, or null.
    /// </summary>
    public IReadonlyReactiveProperty<RenderImageProperty?> CanShowDifference => _canShowDifference;

    /// <summary>
    /// Returns the setting the image was opened with until a difference has been computed.
    /// </summary>
    public ImageFileDifferenceSetting GetImageFileDifferenceSetting()
    {
        return _differenceAndReference?.DifferenceImageProperty.ViewProperty.GetImageFileDifferenceSetting() ?? _differenceSetting;
    }

    public IRenderImageProperty GetCurrentImage()
    {
        return _currentRenderImageProperty.Value;
    }

    /// <summary>
    /// Placeholder image: each point gives one empty text line, there is no display image, it never
    /// signals a change and it holds nothing to dispose.
    /// </summary>
    private class NullRenderImageProperty : IRenderImageProperty
    {
        public string[] GetPointText(Point point)
        {
            return [string.Empty];
        }

        public MatWrapper? U8C3DisplayImage => null;

        public IObservable<Unit> DisplayImageChangedAsObservable()
        {
            return Observable.Empty<Unit>();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Pairs a computed difference with the reference it came from, so a later reference can be
    /// matched against the cache. Dispose releases only the difference and leaves the reference
    /// alone.
    /// </summary>
    private class DifferenceAndReference : IDisposable
    {
        private readonly DifferenceImageProperty _differenceImageProperty;
        private readonly RenderImageProperty _reference;
        private readonly object _constructionStackTrace = new();

        public DifferenceAndReference(DifferenceImageProperty differenceImageProperty, RenderImageProperty reference)
        {
            _differenceImageProperty = differenceImageProperty;
            _reference = reference;
        }

        public DifferenceImageProperty DifferenceImageProperty => _differenceImageProperty;

        public RenderImageProperty Reference => _reference;

        public void Dispose()
        {
            _differenceImageProperty.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~DifferenceAndReference()
        {
            DebugUtility.UnexpectedFinalizeCall(typeof(DifferenceAndReference), _constructionStackTrace);
        }
    }

    /// <summary>
    /// Each time the current image changes, the subscription to the previous image's change stream
    /// is dropped, the new image's stream is forwarded, and one update is sent for the swap itself.
    /// The trailing disposable drops the subscription held for the last image.
    /// </summary>
    private static CompositeDisposable BindDisplayImageUpdate(
        IReadonlyReactiveProperty<IRenderImageProperty> renderImageProperty,
        IObserver<Unit> displayImageUpdateSubject)
    {
        IDisposable displayChangeBind = Disposable.Empty;
        return new CompositeDisposable(
            renderImageProperty.ValueChangedAsObservable().SubscribeWithCatch(a =>
            {
                displayChangeBind.Dispose();
                displayChangeBind = renderImageProperty.Value.DisplayImageChangedAsObservable().SubscribeWithCatch(_ =>
                {
                    displayImageUpdateSubject.OnNext(Unit.Default);
                });
                displayImageUpdateSubject.OnNext(Unit.Default);
            }),
            Disposable.Create(() =>
            {
                displayChangeBind.Dispose();
            }));
    }

    /// <summary>
    /// Stops the bindings first so no further callback sets the current image, then releases the
    /// pending task, the cached difference and the properties. A second call returns at once.
    /// </summary>
    public void Dispose()
    {
        lock (_disposeLock)
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            _bind.Dispose();
            _cancellableTask?.Dispose();
            _currentRenderImageProperty.Dispose();
            _differenceAndReference?.Dispose();
            _differenceAndReference = null;
            _displayImageUpdateSubject.Dispose();
            _differenceImageReactiveProperty.Dispose();
            _canShowDifference.Dispose();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Reached only when Dispose did not run, since Dispose suppresses finalization.
    /// </summary>
    ~DisplayImageProperty()
    {
        DebugUtility.UnexpectedFinalizeCall(typeof(DisplayImageProperty), _constructionStackTrace);
    }
}
