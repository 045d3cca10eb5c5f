/*
 * Mirrors edits of a named region in one image to the region with the same key in every other
 * image, but only while synchronization is switched on. Each image gets its own subscription
 * chain, rebuilt from that image's regions whenever the region dictionary changes.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ReactiveUtility;

namespace RenderImage;

public static class RegionDictionaryPropertyBinder
{
    /// <summary>
    /// Disposing the returned composite removes the chains for all images together.
    /// </summary>
    public static IDisposable BindRegionDictionaryToFile(ImageCoreProperties[] imageCoreProperties, ImageFileViewProperties imageFileViewProperties) =>
        new CompositeDisposable(imageCoreProperties
            .Select(
                p1 => BindRegionSynchronize(imageCoreProperties, p1, imageFileViewProperties.SideBarProperty.ImageRegionsProperty)));

    private static IDisposable BindRegionSynchronize(ImageCoreProperties[] viewProperties, ImageCoreProperties p1, ImageRegionsProperty imageRegionsProperty)
    {
        // This lock is created once per source image and shared by all of that image's region
        // subscriptions. Changes arriving while this image is pushing a rectangle out are ignored.
        var lockScope = new LockScope();
        return imageRegionsProperty.RegionDictionaryProperty.ValueChangedAsObservable()
            .BindFromObservable(regionKeys => new CompositeDisposable(regionKeys.Select(p =>
            {
                // Keys that this image does not have get Disposable.Empty and are never forwarded.
                if (p1.RenderImageProperty.RegionsProperty.Value.ToDictionary(t => t.Key, t => t.Value).TryGetValue(p.Key, out var rect))
                {
                    return rect.ValueChangedAsObservable()
                        .DistinctUntilChanged()
                        .Where(_ => imageRegionsProperty.Synchronize.Value)
                        .Where(_ => !lockScope.Lock)
                        .Subscribe(rect =>
                        {
                            using (lockScope.CreateLockScope())
                            foreach (var imageCoreProperties in viewProperties.Where(p2 => !p2.Equals(p1)))
                            {
                                if (imageCoreProperties.RenderImageProperty.RegionsProperty.Value.ToDictionary(t => t.Key, t => t.Value)
                                    .TryGetValue(p.Key, out var destRect))
                                {
                                    destRect.SetValue(rect);
                                }
                            }
                        });
                }

                return Disposable.Empty;
            })));
    }
}
