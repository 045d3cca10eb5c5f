/*
 * Shows or hides chosen context-menu entries depending on where a grid's context menu is opened.
 * On each opening, every target menu is made visible only when the element hit-tested under the
 * mouse lies inside the target control and the predicate agrees; otherwise they are hidden. On
 * closing, all of them are collapsed again. IsInControl does the hit test in the coordinates of
 * the element that raised the event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Reactive;
using System.Reactive.Disposables;
using System.Reactive;
using System.Reactive.Linq;

namespace ControlExtensions;

public static class ContextMenuExtensions
{
    public static IDisposable BindContextMenuVisibility(this Grid gridEntire,
        DependencyObject targetControl, params FrameworkElement[] targetMenus)
    {
        return gridEntire.BindContextMenuVisibility(targetControl, () => true, targetMenus);
    }

    public static IDisposable BindContextMenuVisibility(this Grid gridEntire,
        DependencyObject targetControl, Func<bool> getVisible, params FrameworkElement[] targetMenus)
    {
        return new CompositeDisposable
        (
            gridEntire
                .ContextMenuOpeningAsObservable()
                .SubscribeWithCatch(e =>
                {
                    // Example: a right-click outside targetControl, or a getVisible that returns
                    // false, hides every target menu, and a null targetControl always hides them.
                    // Because of short-circuiting, getVisible runs only when the click is inside.
                    var visibility =
                        (targetControl != null && e.IsInControl(targetControl) && getVisible.Invoke())
                            .ToVisibleOrCollapse();

                    foreach (var menu in targetMenus)
                    {
                        menu.Visibility = visibility;
                    }
                })
            ,
            gridEntire
                .ContextMenuClosingAsObservable()
                .SubscribeWithCatch(_ =>
                {
                    foreach (var menu in targetMenus)
                    {
                        menu.Visibility = Visibility.Collapsed;
                    }
                })
        );
    }
    
    public static bool IsInControl
    (
        this EventPattern<ContextMenuEventArgs> e,
        DependencyObject target
    )
    {
        var content = (FrameworkElement)e.Sender;
        var point = Mouse.GetPosition(content);

        if (content == null)
            return false;
        var hitTestResult = VisualTreeHelper.HitTest(content, point);
        if (hitTestResult == null)
            return false;

        return hitTestResult.VisualHit.IsDescendantOf(target);
    }
}
