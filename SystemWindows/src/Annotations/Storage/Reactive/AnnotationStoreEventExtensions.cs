/*
 * Wraps the content, author, anchor and cargo change events of an AnnotationStore as Rx
 * observables, one extension method per event, all built on Observable.FromEventPattern. A handler
 * is attached to the store only when a subscription starts and is removed when it is disposed.
 * Since an event has no end signal, none of these streams completes on its own.
 */
using System.Reactive.Linq;

namespace System.Windows.Annotations.Storage.Reactive;

public static class AnnotationStoreEventExtensions
{
    #region [Public] AnnotationStore > FromEventPattern
    #region [Events] StoreContentChanged/AuthorChanged/AnchorChanged/CargoChanged
    /// <summary>
    /// The source is not checked for null here: a null store makes the add lambda throw when a
    /// subscription starts, not when this method is called.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<StoreContentChangedEventArgs>> StoreContentChangedAsObservable(this AnnotationStore source) => Observable.FromEventPattern<StoreContentChangedEventHandler, StoreContentChangedEventArgs>(h => source.StoreContentChanged += h, h => source.StoreContentChanged -= h);

    public static IObservable<System.Reactive.EventPattern<AnnotationAuthorChangedEventArgs>> AuthorChangedAsObservable(this AnnotationStore source) => Observable.FromEventPattern<AnnotationAuthorChangedEventHandler, AnnotationAuthorChangedEventArgs>(h => source.AuthorChanged += h, h => source.AuthorChanged -= h);

    public static IObservable<System.Reactive.EventPattern<AnnotationResourceChangedEventArgs>> AnchorChangedAsObservable(this AnnotationStore source) => Observable.FromEventPattern<AnnotationResourceChangedEventHandler, AnnotationResourceChangedEventArgs>(h => source.AnchorChanged += h, h => source.AnchorChanged -= h);

    public static IObservable<System.Reactive.EventPattern<AnnotationResourceChangedEventArgs>> CargoChangedAsObservable(this AnnotationStore source) => Observable.FromEventPattern<AnnotationResourceChangedEventHandler, AnnotationResourceChangedEventArgs>(h => source.CargoChanged += h, h => source.CargoChanged -= h);
    #endregion
    #endregion
}
