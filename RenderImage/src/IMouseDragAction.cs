/*
 * Contract that captures a value at mouse down, then reapplies it with the drag offset.
 */
using System.Windows;
using System.Windows.Input;

namespace RenderImage;

public interface IMouseDragAction<T>
{
    T GetValueOnMouseDown();
    void SetValueOnMouseDrag(T value, Vector diff);

    Cursor DraggingCursor { get; }
}
