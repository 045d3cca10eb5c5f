/*
 * Ties the rendering of several images together by forwarding, for each image, view position
 * moves, brightness range changes, range resets and difference colour-map settings to the other
 * images. Position goes to every other image while the file view's Synchronize flag is on. The
 * other three go only to images whose type converter has the same runtime type, each gated by its
 * own display-setting flag. All subscriptions for all images sit in one CompositeDisposable.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ReactiveUtility;
using RenderImage;

namespace ImageDebugger;

public static class ImageRenderSynchronizer
{
    public static IDisposable SynchronizeImage(
        ImageCoreProperties[] imageCoreProperties,
        FileViewProperty fileViewProperty)
        => new CompositeDisposable(imageCoreProperties.Select(p1 => new CompositeDisposable([
            p1.ImageRenderSynchronizeProperty.OwnPositionProperty
                .Skip(1)
                .Where(_ => fileViewProperty.Synchronize.Value)
                .SubscribeWithCatch(a =>
                {
                    // Unlike the brightness and colour-map cases, position goes to every other
                    // image regardless of image type; Skip(1) above ignores the first emitted
                    // value, so only later moves are forwarded.
                    foreach (var p2 in imageCoreProperties.Where(p2 => !p2.Equals(p1)))
                        p2.ImageRenderSynchronizeProperty.SetFromOtherPosition(a);
                }),
            BindSynchronizeSameType<Range<double>>(
                fileViewProperty.ImageFileViewProperties.DisplaySettingProperty.SynchronizeBrightnessRangeProperty,
                imageCoreProperties,
                p1,
                p => p.RenderImageProperty.RangeProperty.SynchronizeRange.ChangeRequestObservable(),
                (p2, v) => p2.RenderImageProperty.RangeProperty.ChangeRange(v)),
            BindSynchronizeSameType<Unit>(
                fileViewProperty.ImageFileViewProperties.DisplaySettingProperty.SynchronizeBrightnessRangeProperty,
                imageCoreProperties,
                p1,
                p => p.RenderImageProperty.RangeProperty.SynchronizeRangeReset.ChangeRequestObservable(),
                (p2, _) => p2.RenderImageProperty.RangeProperty.RangeReset()),
            DifferenceImagePropertyBinder.Bind(p1.DisplayImageProperty.DifferenceImageProperty, difference =>
                BindSynchronizeSameType<ImageFileDifferenceSetting>(
                    fileViewProperty.ImageFileViewProperties.DisplaySettingProperty.SynchronizeColorMapProperty,
                    imageCoreProperties,
                    p1,
                    _ => difference.ViewProperty.SynchronizeCommand.ChangeRequestObservable(),
                    (p2, v) => p2.DisplayImageProperty.DifferenceImageProperty.Value?.ViewProperty.ChangeSetting(v)))
        ])));

    /// <summary>
    /// Subscribes to one kind of request from p1 and, while the flag is on, applies each value to
    /// the other images through the change callback.
    /// </summary>
    private static IDisposable BindSynchronizeSameType<T>(
        ReactiveProperty<bool> synchronizeProperty,
        ImageCoreProperties[] viewProperties,
        ImageCoreProperties p1,
        Func<ImageCoreProperties, IObservable<T>> changeRequestAsObservable,
        Action<ImageCoreProperties, T> change
    ) => changeRequestAsObservable(p1)
        .Where(_ => synchronizeProperty.Value)
        .SubscribeWithCatch(v =>
        {
            // Receivers are chosen again for every value, comparing exact runtime types, so a base
            // and a derived converter class never match each other.
            var sameTypeReceivers = viewProperties.Where(p2 =>
                    !p2.Equals(p1) &&
                    p1.RenderImageProperty.ImageTypeConverter.GetType() ==
                    p2.RenderImageProperty.ImageTypeConverter.GetType())
                .ToArray();

            // The array is materialised before calling change, so the receiver set is fixed for
            // this value even if change alters images.
            foreach (var receiver in sameTypeReceivers)
                change(receiver, v);
        });
}
