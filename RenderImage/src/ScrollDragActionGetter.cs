/*
 * Pans a scroll viewer by mouse drag. Each drag creates an action that reads the scroll offset on
 * mouse down, then on every move sets that starting offset minus the mouse movement. The result is
 * clamped to the scrollable range.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ControlExtensions;

namespace RenderImage;

public class ScrollDragActionGetter : IMouseDragActionGetter<Point>
{
	private readonly ScrollOffsetProperty _scrollOffsetProperty;

	public ScrollDragActionGetter(ScrollOffsetProperty scrollOffsetProperty)
	{
		_scrollOffsetProperty = scrollOffsetProperty;
	}

	public IMouseDragAction<Point> GetDragAction(FrameworkElement element, MouseEventArgs args)
	{
		return new ScrollDragAction(_scrollOffsetProperty);
	}
	
	private class ScrollDragAction : IMouseDragAction<Point>
	{
		private readonly ScrollOffsetProperty _scrollOffsetProperty;

		public ScrollDragAction(ScrollOffsetProperty scrollOffsetProperty)
		{
			_scrollOffsetProperty = scrollOffsetProperty;
		}

		public Point GetValueOnMouseDown()
		{
			return _scrollOffsetProperty.Value;
		}

		public void SetValueOnMouseDrag(Point downScrollOffset, Vector diff)
		{
			// Subtracting the movement makes the content follow the pointer; e.g. a start offset
			// of (100, 40) and a movement of (150, -20) gives (-50, 60), and the clamp below turns
			// X into 0.
			var offset = downScrollOffset - diff;
			Size limitSize = _scrollOffsetProperty.GetLimitSize();
			// Passes false so the change is still reported to ScrolledFromValueAsObservable
			// subscribers.
			_scrollOffsetProperty.SetValue(new Point(Math.Max(0, Math.Min(limitSize.Width, offset.X)), Math.Max(0, Math.Min(limitSize.Height, offset.Y))), false);
		}

		public Cursor DraggingCursor => null;
	}
}
