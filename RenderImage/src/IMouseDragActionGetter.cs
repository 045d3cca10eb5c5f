/*
 * Contract that picks the drag action for a mouse event on a given element.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using ReactiveUtility;

namespace RenderImage;

public interface IMouseDragActionGetter<T>
{
    IMouseDragAction<T> GetDragAction(FrameworkElement element, MouseEventArgs args);
}
