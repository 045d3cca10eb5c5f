/*
 * Exposes the author, anchor and cargo change events of an Annotation as Rx observables, one
 * extension method per event. Each method gives Observable.FromEventPattern a pair of lambdas that
 * add and remove a handler on the given annotation. Nothing is hooked until someone subscribes,
 * and disposing the subscription unhooks it again.
 */
using System.Reactive.Linq;

namespace System.Windows.Annotations.Reactive;

public static class AnnotationEventExtensions
{
    #region [Public] Annotation > FromEventPattern
    #region [Events] AuthorChanged/AnchorChanged/CargoChanged
    public static IObservable<System.Reactive.EventPattern<AnnotationAuthorChangedEventArgs>> AuthorChangedAsObservable(this Annotation source) => Observable.FromEventPattern<AnnotationAuthorChangedEventHandler, AnnotationAuthorChangedEventArgs>(h => source.AuthorChanged += h, h => source.AuthorChanged -= h);

    /// <summary>
    /// Anchor and cargo changes share AnnotationResourceChangedEventArgs, so these two streams have
    /// the same element type and can be merged directly.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<AnnotationResourceChangedEventArgs>> AnchorChangedAsObservable(this Annotation source) => Observable.FromEventPattern<AnnotationResourceChangedEventHandler, AnnotationResourceChangedEventArgs>(h => source.AnchorChanged += h, h => source.AnchorChanged -= h);

    public static IObservable<System.Reactive.EventPattern<AnnotationResourceChangedEventArgs>> CargoChangedAsObservable(this Annotation source) => Observable.FromEventPattern<AnnotationResourceChangedEventHandler, AnnotationResourceChangedEventArgs>(h => source.CargoChanged += h, h => source.CargoChanged -= h);
    #endregion
    #endregion
}
