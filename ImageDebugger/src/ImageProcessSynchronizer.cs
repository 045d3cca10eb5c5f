/*
 * Mirrors an image-process change request from one file to every other file while the process-sync
 * display setting is on. Each file gets its own subscription and LockScope. The lock drops
 * requests arriving on a file while it is still forwarding, and DistinctUntilChanged drops a
 * repeat of that file's last processor, keeping mirrored requests from bouncing back.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ControlExtensions;
using FileInterface;
using ReactiveUtility;
using RenderImage;

namespace ImageDebugger;

public static class ImageProcessSynchronizer
{
    public static IDisposable BindSynchronize(
        ImageFileProperty[] fileProperties,
        ImageFileViewProperties imageFileViewProperties)
        => new CompositeDisposable(fileProperties.Select(p1 => BindProcessSynchronize(
            fileProperties,
            p1,
            imageFileViewProperties.DisplaySettingProperty.SynchronizeImageProcessProperty))
        );

    private static IDisposable BindProcessSynchronize(
        ImageFileProperty[] fileProperties,
        ImageFileProperty p1,
        ReactiveProperty<bool> synchronizeProperty
    )
    {
        // One lock per source file, shared only by that file's filter and its forwarding loop.
        var lockScope = new LockScope();

        return p1.ImageProcessProperty.SynchronizeProcess.ChangeRequestObservable()
            .DistinctUntilChanged()
            .Where(_ => synchronizeProperty.Value)
            .Where(_ => !lockScope.Lock)
            .SubscribeWithCatch(processor =>
            {
                using var _ = lockScope.CreateLockScope();
                foreach (var p2 in fileProperties.Where(p2 => p2 != p1))
                    p2.ImageProcessProperty.SynchronizeProcess.ChangeRequest(processor);
            });
    }
}
