/*
 * Connects an element's mouse events to drag actions chosen by an IMouseDragActionGetter and keeps
 * its cursor in step. A single-click mouse down picks an action, captures the mouse in a scope
 * with that action's cursor, and records the start position on the canvas and the action's
 * starting value. Each later move passes that value and the offset from the start to
 * SetValueOnMouseDrag until mouse up disposes the scope, after which Repeat waits for the next
 * press. The shared scope variable tells the hover handler whether a drag is running. Disposing
 * the returned object ends every subscription, releases any scope and restores the bind-time
 * cursor.
 */
using ControlExtensions;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Reactive;
using Input = System.Windows.Input;

namespace RenderImage
{
  public static class MouseDragBinder
  {
    /// <param name="mouseDragActionGetter">ドラッグした座標からドラッグ処理を判定する。(実行時":ドラッグした経路"が決まるなら、実行時に判定する)</param>
    public static IDisposable BindMouseDrag<T>(this FrameworkElement element, FrameworkElement canvas, IMouseDragActionGetter<T> mouseDragActionGetter)
    {
      MouseDraggingScope scope = null;
      var defaultCursor = element.Cursor;  // バインド時のカーソル
      return new CompositeDisposable(

        element.MouseDownAsObservable().Where(a => a.EventArgs.ClickCount == 1)
          // ドラッグ中のカーソル表示(IDragActionによる)
          .Select(a =>
          {
            var dragAction = mouseDragActionGetter.GetDragAction(element, a.EventArgs);
            // A scope left from an unfinished drag is released first, so capture and cursor are
            // not stacked.
            scope?.Dispose();
            scope = new MouseDraggingScope(element, dragAction.DraggingCursor);  // ドラッグが終わると解放される。それまでスコープを保持する。
            var base_pos = a.EventArgs.GetPosition(canvas);
            return Tuple.Create(base_pos, dragAction, dragAction.GetValueOnMouseDown());
          })
          .SelectMany(p => element.MouseMoveAsObservable().Select(a => Tuple.Create(p.Item1, p.Item2, p.Item3, a.EventArgs.GetPosition(canvas))))
          .TakeUntil(element.MouseUpAsObservable().Select(a =>
          {
            // Clearing scope here lets the hover handler below change the cursor again.
            scope?.Dispose();
            scope = null;
            return a;
          }))
          .Repeat()
          .SubscribeWithCatch(pair => pair.Item2.SetValueOnMouseDrag(pair.Item3, pair.Item4 - pair.Item1)),

        element.MouseMoveAsObservable().Where(_ => scope == null)  // ドラッグ中以外に、カーソルキーを変更する場合あり。
          .SubscribeWithCatch(a =>
          {
            var action = mouseDragActionGetter.GetDragAction(element, a.EventArgs);
            if(action.DraggingCursor != null)
              element.Cursor = action.DraggingCursor;
          }),

        element.MouseLeaveAsObservable().SubscribeWithCatch(_ => element.Cursor = defaultCursor),

        Disposable.Create(() =>
        {
          scope?.Dispose();
          element.Cursor = defaultCursor;
        }));
    }

    /// <summary>
    /// Holds mouse capture and the dragging cursor for one drag. Dispose releases capture and puts
    /// back the cursor seen at mouse down, which may be a hover cursor and not the bind-time one.
    /// </summary>
    private class MouseDraggingScope : IDisposable
    {
      readonly FrameworkElement _element;
      readonly Input.Cursor _defaultCursor;

      public MouseDraggingScope(FrameworkElement element, Input.Cursor draggingCursor)
      {
        _element = element;
        _defaultCursor = _element.Cursor;  // カーソル復元用
        _element.CaptureMouse();
        if(draggingCursor != null)
          _element.Cursor = draggingCursor;
      }

      public void Dispose()
      {
        _element.ReleaseMouseCapture();
        _element.Cursor = _defaultCursor;
      }
    }
  }
}
