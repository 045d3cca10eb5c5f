/*
 * Chains nested bindings so image synchronisation follows the current file list. Each new list
 * value binds to its image-file changes, each file set binds process synchronisation, and each
 * change of that set's core properties binds render synchronisation and region binding.
 */
using System;
using System.Reactive.Disposables;
using ControlExtensions;
using ReactiveUtility;
using RenderImage;

namespace ImageDebugger;

public static class ImageFileSynchronizer
{
    public static IDisposable BindImageSynchronize(
        IReadonlyReactiveProperty<FilePropertyList> fileBindListProperty,
        FileViewProperty fileViewProperty
    ) => fileBindListProperty.ValueChangedAsObservable().BindFromObservable(files =>
        files.ImageFileChangeAsObservable().BindFromObservable(f =>
            new CompositeDisposable(
                ImageProcessSynchronizer.BindSynchronize(f.FileProperties, fileViewProperty.ImageFileViewProperties),
                f.CorePropertiesChangedAsObservable().BindFromObservable(cores =>
                    new CompositeDisposable(
                        ImageRenderSynchronizer.SynchronizeImage(cores, fileViewProperty),
                        RegionDictionaryPropertyBinder.BindRegionDictionaryToFile(
                            cores,
                            fileViewProperty.ImageFileViewProperties)
                    )))));
}
